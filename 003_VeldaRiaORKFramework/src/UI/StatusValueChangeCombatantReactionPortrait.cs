/*
 * Shows a combatant's reaction portrait for a set time after a chosen status value changes in a
 * way that passes valueCheck. Register subscribes a handler to that status value's ValueChanged
 * event on the given combatant. The handler tests each change and then asks the combatant's UI to
 * show the portrait.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Status Value Change", "Shown for a defined time after a status value change.")]
	public class StatusValueChangeCombatantReactionPortrait : BaseCombatantReactionPortrait
	{
		[EditorHelp("Status Value", "Select the status value that needs to be changed.", "")]
		public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();

		
		[EditorHelp("Time (s)", "The time in seconds the portrait will be visible.")]
		[EditorLimit(0)]
		public float time = 3.0f;
		
		public ValueCheck<GameObjectSelection> valueCheck = new ValueCheck<GameObjectSelection>();
		
		public StatusValueChangeCombatantReactionPortrait()
		{
		}
		
		public override string ToString()
		{
			return this.statusValue.ToString()+" "+this.valueCheck.ToString();
		}
		
		public override void Register(Combatant combatant)
		{
			// Nothing is registered unless both assets are selected and time is above zero, so a
			// time of 0 means this reaction never shows.
			if(this.portraitType.StoredAsset != null
				&& this.statusValue.StoredAsset != null
				&& this.time > 0.0f)
			{
				combatant.Status.Get(this.statusValue.StoredAsset.Settings).ValueChanged += new VeldaRia.ORKFramework.NotifyStatusValueChanged(
					(user, statusValue, change)=>
					{
						// The handler reads valueCheck, portraitType and time when it fires, not
						// when it is registered, so later edits to these fields affect later
						// changes.
						if(this.valueCheck.Check(change, user.Call))
						{
							combatant.UI.SetReactionPortraitType(this.portraitType.StoredAsset, this.time);
						}
					});
			}
		}
	}
}
