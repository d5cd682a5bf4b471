namespace VeldaRia.ORKFramework
{
	/// <summary>
    /// The settings for the content of the flying text when changing status effects.
	/// </summary>
    public class StatusEffectFlyingTextSettings : VeldaRia.Makinom.BaseData
	{
		/// <summary>
		/// The content for the add flying text.
		/// </summary>
		[VeldaRia.Makinom.EditorSeparatorAttribute]
		[VeldaRia.Makinom.EditorEndFoldoutAttribute]
		[VeldaRia.Makinom.EditorEndConditionAttribute]
		[VeldaRia.Makinom.EditorAutoInitAttribute]
		public FlyingTextContent addTextSettings;
		/// <summary>
		/// The content for the remove flying text.
		/// </summary>
		[VeldaRia.Makinom.EditorSeparatorAttribute]
		[VeldaRia.Makinom.EditorEndFoldoutAttribute]
		[VeldaRia.Makinom.EditorConditionAttribute("useRemoveFlyingText", true)]
		[VeldaRia.Makinom.EditorEndConditionAttribute]
		[VeldaRia.Makinom.EditorAutoInitAttribute]
		public FlyingTextContent removeTextSettings;
		/// <summary>
		/// The content for the miss flying text.
		/// </summary>
		[VeldaRia.Makinom.EditorSeparatorAttribute]
		[VeldaRia.Makinom.EditorEndFoldoutAttribute]
		[VeldaRia.Makinom.EditorConditionAttribute("useMissFlyingText", true)]
		[VeldaRia.Makinom.EditorEndConditionAttribute]
		[VeldaRia.Makinom.EditorAutoInitAttribute]
		public FlyingTextContent missTextSettings;
		/// <summary>
		/// The content for the immune flying text.
		/// </summary>
		[VeldaRia.Makinom.EditorSeparatorAttribute]
		[VeldaRia.Makinom.EditorEndFoldoutAttribute]
		[VeldaRia.Makinom.EditorConditionAttribute("useImmuneFlyingText", true)]
		[VeldaRia.Makinom.EditorEndConditionAttribute]
		[VeldaRia.Makinom.EditorAutoInitAttribute]
		public FlyingTextContent immuneTextSettings;

		/// <summary>
		/// Flag to indicate if the add flying text should be used.
		/// </summary>
		[VeldaRia.Makinom.EditorHelpAttribute("Show Add", "Show an add flying text.", "")]
		[VeldaRia.Makinom.EditorFoldoutAttribute("Add Flying Text", "The flying text is displayed when a status effect is applied to a combatant.", "")]
		public bool useAddFlyingText = false;
		/// <summary>
		/// Flag to indicate if the flying text should be shown when the status effect is only recasting.
		/// </summary>
		[VeldaRia.Makinom.EditorHelpAttribute("Show Recast", "Show the add flying text when recasting a status effect.\nRecast can only happen when 'On Recast' is set to 'Add' or 'Reset'.")]
		[VeldaRia.Makinom.EditorConditionAttribute("useAddFlyingText", true)]
		public bool showRecast = false;
		/// <summary>
		/// Flag to indicate if the remove flying text should be used.
		/// </summary>
		[VeldaRia.Makinom.EditorHelpAttribute("Show Remove", "Show a remove flying text.", "")]
		[VeldaRia.Makinom.EditorFoldoutAttribute("Remove Flying Text", "The flying text is displayed when a status effect is removed from a combatant.", "")]
		public bool useRemoveFlyingText = false;
		/// <summary>
		/// Flag to indicate if the miss flying text should be used.
		/// </summary>
		[VeldaRia.Makinom.EditorHelpAttribute("Show Miss", "Show a miss flying text.", "")]
		[VeldaRia.Makinom.EditorFoldoutAttribute("Miss Flying Text", "The flying text is displayed when a status effect failed to be applied to a combatant due to hit chance.", "")]
		public bool useMissFlyingText = false;
		/// <summary>
		/// Flag to indicate if the immune flying text should be used.
		/// </summary>
		[VeldaRia.Makinom.EditorHelpAttribute("Show Immune", "Show an immune flying text.", "")]
		[VeldaRia.Makinom.EditorFoldoutAttribute("Immune Flying Text", "The flying text is displayed when a status effect failed to be applied to a combatant due to immunity.", "")]
		public bool useImmuneFlyingText = false;

		/// <summary>
		/// Shows an add flying text.
		/// </summary>
		/// <param name="info">The additional info for the flying text.</param>
		/// <param name="combatant">The combatant who gains a status effect.</param>
		/// <param name="content">Additional content for the flying text.</param>
		/// <param name="isRecast">A flag if the status effect was just recast.</param>
		public void ShowAdd(string info, Combatant combatant, VeldaRia.Makinom.IContent content, bool isRecast)
		{
			// Recasts show the add text only when showRecast is on; a first cast needs just
			// useAddFlyingText and settings.
			if (this.useAddFlyingText && this.addTextSettings != null && (!isRecast || this.showRecast))
			{
				// No source combatant is passed, only the combatant who gains the effect.
				this.addTextSettings.ShowText(info, combatant, null, content);
			}
		}

		/// <summary>
		/// Shows a remove flying text.
		/// </summary>
		/// <param name="info">The additional info for the flying text.</param>
		/// <param name="combatant">The combatant who loses a status effect.</param>
		/// <param name="content">Additional content for the flying text.</param>
		public void ShowRemove(string info, Combatant combatant, VeldaRia.Makinom.IContent content)
		{
			// Both the flag and the content must be set; either missing means no text is shown.
			if (this.useRemoveFlyingText && this.removeTextSettings != null)
			{
				this.removeTextSettings.ShowText(info, combatant, null, content);
			}
		}

		/// <summary>
		/// Shows a miss flying text.
		/// </summary>
		/// <param name="info">The additional info for the flying text.</param>
		/// <param name="combatant">The combatant who is safe from a status effect.</param>
		/// <param name="content">Additional content for the flying text.</param>
		public void ShowMiss(string info, Combatant combatant, VeldaRia.Makinom.IContent content)
		{
			// The miss text is for an effect that failed its hit chance.
			if (this.useMissFlyingText && this.missTextSettings != null)
			{
				this.missTextSettings.ShowText(info, combatant, null, content);
			}
		}

		/// <summary>
		/// Shows an immune flying text.
		/// </summary>
		/// <param name="info">The additional info for the flying text.</param>
		/// <param name="combatant">The combatant who is immune to a status effect.</param>
		/// <param name="content">Additional content for the flying text.</param>
		public void ShowImmune(string info, Combatant combatant, VeldaRia.Makinom.IContent content)
		{
			// The immune text is for an effect blocked by immunity rather than chance.
			if (this.useImmuneFlyingText && this.immuneTextSettings != null)
			{
				this.immuneTextSettings.ShowText(info, combatant, null, content);
			}
		}
	}
}
