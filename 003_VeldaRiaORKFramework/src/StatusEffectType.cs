namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework.UI;

	/// <summary>
	/// Status effect type asset class.
	/// </summary>
	public class StatusEffectTypeAsset : MakinomGenericAsset<StatusEffectType>
	{
		public StatusEffectTypeAsset() : base()
		{
		}

		public override string DataName
		{
			// Name of this asset type as shown in the editor.
			get { return "Status Effect Type"; }
		}
	}

	/// <summary>
	/// Status effect type class.
	/// </summary>
	[TextCode(typeof(StatusEffectTypeAsset), "Status Effect Type",
	          "<statuseffecttype.",
	          new string[]{"<statuseffecttype.name=",             "<statuseffecttype.shortname=",      "<statuseffecttype.description=",      "<statuseffecttype.icon=",      "<statuseffecttype.custom guid=\""},
	          new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content"})]
	[EditorLanguageExport("StatusEffectType")]
	public class StatusEffectType : BaseLanguageData
	{
		/// <summary>
		/// Optionally wrap the names with a defined color, e.g.
		/// </summary>
		[EditorHelp("Name Wrap", "Define the name wrapping text that will be used.", "")]
		[EditorLabel("<content> = status effect name\nStatus Effect Type:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorEndFoldout]
		[EditorCondition("wrapName", true), EditorEndCondition]
		[EditorAutoInit, EditorLanguageExport("NameWrap")]
		public LanguageData<TextContent> nameWrap;
		/// <summary>
		/// Optionally wrap the names with a defined color, e.g.
		/// </summary>
		[EditorHelp("Short Name Wrap",
		            "Define the short name wrapping text that will be used.", "")]
		[EditorLabel("<content> = status effect short name\nStatus Effect Type:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorEndFoldout]
		[EditorCondition("wrapShortName", true), EditorEndCondition]
		[EditorAutoInit, EditorLanguageExport("ShortNameWrap")]
		public LanguageData<TextContent> shortNameWrap;
		
		/// <summary>
		/// Define a different UI setup for status effects of this status effect type.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownEffectUI", true), EditorEndCondition]
		[EditorAutoInit]
		public UIStatusEffectSettings effectUI;
		
		// Used only when ownFlyingText is set. Each entry ties flying text settings to a group of
		// combatants; entries can be copied and moved in the editor.
		[EditorEndFoldout]
		[EditorCondition("ownFlyingText", true),
		 EditorArray("Add Flying Text", "Add flying text settings.", "",
		            "Remove", "Remove this flying text settings.", "",
		            isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Flying Text", "Define the flying texts that will be displayed and for which group they're used.", ""}), EditorEndCondition]
		[EditorAutoInit]
		public AlliedStateSettings<StatusEffectFlyingTextSettings>[] flyingText;
		
		// Each console text below is used only when its matching own flag is set; otherwise the
		// default console text applies. Individual status effects can still override the text set
		// on their type.
		[EditorFoldout("Apply Effect Text", "The text displayed for applying a status effect.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleApply", true), EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleApply;
		// Text for applying an effect that is already applied, used when ownConsoleReapply is set.
		[EditorFoldout("Reapply Effect Text", "The text displayed for reapplying a status effect.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleReapply", true), EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleReapply;
		// Used when ownConsoleRemove is set.
		[EditorFoldout("Remove Effect Text", "The text displayed for removing a status effect.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleRemove", true), EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleRemove;
		// Covers a failed apply caused by hit chance; failure caused by immunity has its own text
		// below.
		[EditorFoldout("Miss Effect Text", "The text displayed for failing to apply a status effect due to hit chance.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleMiss", true), EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleMiss;
		// Unlike the other texts this ends four foldout levels at once, closing the console and
		// override groups; adding or removing a foldout above needs this count changed.
		[EditorFoldout("Immune Effect Text", "The text displayed for failing to apply a status effect due to immunity.", "")]
	    [EditorEndFoldout(4)]
		[EditorCondition("ownConsoleImmune", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleImmune;

		/// <summary>
		/// If <c>true</c>, the name of status effects of this status effect type will get wrapped with a defined text.
		/// Define the text with Name Wrap.
		/// </summary>
		[EditorHelp("Wrap Names", "Wrap the names of all status effects of this status effect type with a defined text.\nE.g. use this to add a text color to all names of status effects of this effect type.")]
		[EditorFoldout("UI Settings", "Define UI related settings for status effects of this status effect type.", "", new string[]{"Wrap Status Effect Name", "Optionally wrap the name of status effects of this status effect type with text.\nE.g. use this to add a text color to all names of status effects of this effect type.", ""})]
		public bool wrapName = false;
		/// <summary>
		/// If <c>true</c>, the short name of status effects of this status effect type will get wrapped with a defined text.
		/// Define the text with Short Name Wrap.
		/// </summary>
		[EditorHelp("Wrap Short Names", "Wrap the short names of all status effects of this status effect type with a defined text.\nE.g. use this to add a text color to all short names of status effects of this effect type.")]
		[EditorFoldout("Wrap Status Effect Short Name", "Optionally wrap the short name of status effects of this status effect type with text.\nE.g. use this to add a text color to all short names of status effects of this effect type.", "")]
		public bool wrapShortName = false;
		/// <summary>
		/// States if the status effects of this status effect type uses a different UI setup then standard status effects.
		/// </summary>
		[EditorHelp("Own Effect UI", "Use a different status effect UI setup for status effects of this status effect type.")]
		[EditorFoldout("Custom Status Effect UI", "Optionally override the default status effect UI setup for status effects of this status effect type.", "")]
		public bool ownEffectUI = false;

		/// <summary>
		/// States if the default flying status effect texts are overridden.
		/// E.g. from battle info settings.
		/// </summary>
		[EditorHelp("Own Flying Texts", "Override the default status effect flying text settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "", new string[]{"Flying Texts", "A flying text can be displayed when this status effect is applied and removed to a combatant.", ""}, initialState = false)]
		public bool ownFlyingText = false;
		/// <summary>
		/// States, if the default console text is overridden.
		/// </summary>
		[EditorHelp("Own Apply Text", "This status effect type overrides the default console apply effect text.\nIndividual status effects can override this.", "")]
		[EditorFoldout("Console Texts", "A status value can override the default console texts.", "")]
		public bool ownConsoleApply = false;
		/// <summary>
		/// States, if the default console text is overridden.
		/// </summary>
		[EditorHelp("Own Reapply Text", "This status effect type overrides the default console reapply effect text.\nIndividual status effects can override this.", "")]
		[EditorSeparator]
		public bool ownConsoleReapply = false;
		/// <summary>
		/// States, if the default console text is overridden.
		/// </summary>
		[EditorHelp("Own Remove Text", "This status effect type overrides the default console remove effect text.\nIndividual status effects can override this.", "")]
		[EditorSeparator]
		public bool ownConsoleRemove = false;
		/// <summary>
		/// States, if the default console text is overridden.
		/// </summary>
		[EditorHelp("Own Miss Text", "This status effect type overrides the default console miss effect text.\nIndividual status effects can override this.", "")]
		[EditorSeparator]
		public bool ownConsoleMiss = false;
		/// <summary>
		/// States, if the default console text is overridden.
		/// </summary>
		[EditorHelp("Own Immune Text", "This status effect type overrides the default console immune effect text.\nIndividual status effects can override this.", "")]
		[EditorSeparator]
		public bool ownConsoleImmune = false;
		
		public StatusEffectType() : base()
		{
		}

		// The name goes only to the base language data; this type keeps no name field of its own.
		public StatusEffectType(string name) : base(name)
		{
		}
	}
}
