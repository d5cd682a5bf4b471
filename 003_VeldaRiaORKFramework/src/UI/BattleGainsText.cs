using System;
using System.Linq;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle victory gains text settings.
	/// </summary>
	public class BattleGainsText : BaseData
    {
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The used UI box.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the victory gains.", "")]
		public UIBoxSelection box = new UIBoxSelection();
		/// <summary>
		/// Displays a title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;

		/// <summary>
		/// The battle text.
		/// </summary>
		[EditorHelp("Total Gains Text", "The text used to display all victory gains.\n" +
				  "This text uses the other gain texts to display currency, item, experience and status values gained from a battle/enemy.", "")]
		[EditorFoldout("Total Gains Text", "The text used to display all victory gains.\n"+
				  "This text uses the other gain texts to display currency, item,  experience and status values gained from a battle/enemy.", "")]
		[EditorEndFoldout]
		[EditorLabel("<currency> = currency text\n" +
					 "<item> = item text\n" +
					 "<experiencetotal> = experience text (total)\n" +
					 "<experience> = experience text (per combatant)\n" +
					 "<normaltotal> = normal status value text (total)\n" +
					 "<normal> = normal status value text (per combatant)")]
		public Content gainContent = new Content("Victory gains:\n<currency>\n<item>\n<experience>\n<normal>");

		/// <summary>
		/// The text used to display enemy dropped currency.
		/// </summary>
		[EditorHelp("Currency Text", "The text used to display the currency dropped by the enemies.", "")]
		[EditorFoldout("Currency Text", "The text used to display the currency dropped by the enemies.", "")]
		[EditorEndFoldout]
		[EditorLabel("Currency:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
							  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
							  "<quantity> = quantity\n" +
							  "Combatant:\n" +
							  "<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
							  "<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> currencyText = new LanguageData<TextContent>("You got <quantity> <name>!");
		/// <summary>
		/// The text used to display enemy dropped item.
		/// </summary>
		[EditorHelp("Item Text", "The text used to display the items dropped by the enemies.\n" +
					"Multiple items of the same kind are displayed in one line, every item kind in its own line.", "")]
		[EditorFoldout("Item Text", "The text used to display the items dropped by the enemies.\n" +
					"Multiple items of the same kind are displayed in one line, every item kind in its own line.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
							  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY't\n" +
							  "<quantity> = quantity\n" +
							  "Combatant:\n" +
							  "<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
							  "<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> itemText = new LanguageData<TextContent>("You found <quantity> <name>!");
		/// <summary>
		/// The text used to display the experience gained in total.
		/// </summary>
		[EditorHelp("Experience Text (Total)", "The text used to display the experience gained in total.", "")]
		[EditorFoldout("Experience Text (Total)", "The text used to display the experience gained in total.", "")]
		[EditorEndFoldout]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						   "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY't\n" +
						   "<value> = value change")]
		public LanguageData<TextContent> experienceTotalText = new LanguageData<TextContent>("Received <value> <name>!");
		/// <summary>
		/// The text used to display the experience gained per combatant.
		/// </summary>
		[EditorHelp("Experience Text (Combatant)", "The text used to display the experience gained per combatant.", "")]
		[EditorFoldout("Experience Text (Combatant)", "The text used to display the experience gained per combatant.", "")]
		[EditorEndFoldout]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY't\n" +
						  "<value> = value change, <oldvalue> = old value, <newvalue> = new value\n" +
						  "Combatant:\n" +
						  "<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
						  "<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> experienceText = new LanguageData<TextContent>("<combatantname> received <value> <name>!");
		/// <summary>
		/// The text used to display the 'Normal' status values gained in total.
		/// </summary>
		[EditorHelp("Normal Status Value Text (Total)", "The text used to display the 'Normal' status values gained per combatant.", "")]
		[EditorFoldout("Normal Status Value Text (Total)", "The text used to display the 'Normal' status values gained per combatant.", "")]
		[EditorEndFoldout]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
						  "<value> = value change")]
		public LanguageData<TextContent> normalSVTotalText = new LanguageData<TextContent>("Received <value> <name>!");
		/// <summary>
		/// The text used to display the 'Normal' status values gained per combatant.
		/// </summary>
		[EditorHelp("Normal Status Value Text (Combatant)", "The text used to display the 'Normal' status values gained per combatant.", "")]
		[EditorFoldout("Normal Status Value Text (Combatant)", "The text used to display the 'Normal' status values gained per combatant.", "")]
		[EditorEndFoldout]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
						  "<value> = value change, <oldvalue> = old value, <newvalue> = new value\n" +
						  "<oldbase> = old base value, <newbase> = new base value\n" +
						  "Combatant:\n" +
						  "<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
						  "<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> normalSVText = new LanguageData<TextContent>("<combatantname> received <value> <name>!");

		/// <summary>
		/// Gets the victory gains title.
		/// </summary>
		/// <returns>The title.</returns>
		public UIContent GetTitle()
		{
			// The title is only read when useTitle is set, so an unused title never has to be
			// filled in. Callers get null instead of an empty content and must handle that case.
			return this.useTitle ? this.title.GetContent() : null;
		}

		/// <summary>
		/// Gets the total gains text.
		/// </summary>
		/// <returns>The gain text.</returns>
		/// <param name="currencyGains">Currency gained text.</param>
		/// <param name="itemGains">Item gained text.</param>
		/// <param name="expGainsTotal">EXP gained total text.</param>
		/// <param name="expGainsPerCombatant">EXP gained per combatant text.</param>
		/// <param name="statusValueGainsTotal">Status value gained total text.</param>
		/// <param name="statusValueGainsPerCombatant">Status value gained per combatant text.</param>
		public UIContent GetGainText(string currencyGains, string itemGains, string expGainsTotal, string expGainsPerCombatant,
									string statusValueGainsTotal, string statusValueGainsPerCombatant)
		{
			// Each placeholder is replaced exactly once with the text the caller already built. A
			// gain text passed in empty leaves only the template's surrounding text, such as its
			// line breaks. The tags do not overlap: "<experience>" ends in ">" and so never
			// matches inside "<experiencetotal>", and the same holds for "<normal>" and
			// "<normaltotal>". Their order therefore does not change the result.
			UIContent uiContent = this.gainContent.GetContent();
			// The currency and item texts are built per drop by GetCurrencyText and GetItemText.
			// The caller joins them before passing them in here.
			uiContent.Replace("<currency>", currencyGains);
			uiContent.Replace("<item>", itemGains);
			// Total and per-combatant experience both have their own tag. A template can show
			// either one, or both, and any tag it leaves out is simply not used.
			uiContent.Replace("<experiencetotal>", expGainsTotal);
			uiContent.Replace("<experience>", expGainsPerCombatant);
			uiContent.Replace("<normaltotal>", statusValueGainsTotal);
			uiContent.Replace("<normal>", statusValueGainsPerCombatant);

			return uiContent;
		}

		/// <summary>
		/// Gets the the item text.
		/// </summary>
		/// <returns>The item gains of a combatant.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		public string GetItemText(Combatant combatant, IShortcut item, int quantity)
		{
			// A hidden item produces an empty string rather than a line. This keeps it out of the
			// combined item text without any check in the caller.
			if (ShortcutHelper.IsHidden(item))
			{
				return "";
			}
			// The item's own content tags (name, type, icon, custom content) are replaced first.
			// The combatant's data uses the "combatant" prefixed tags. Because "<name>" never
			// occurs inside "<combatantname>", the two sets cannot replace each other's values.
			UIText uiText = this.itemText.Current;
			uiText.ReplaceContent(item);
			// The quantity comes from the item itself through QuantityFormatted. The quantity
			// parameter is not used to build this text.
			uiText.Replace("<quantity>", item.QuantityFormatted);
			// The combatant tag names are passed explicitly, so the same replace helper can fill
			// them without touching the plain "<name>" style tags. Those plain tags already belong
			// to the item.
			uiText.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>", "<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
										"<combatanttypename>", "<combatanttypeshortname>", "<combatanttypedescription>", "<combatanttypeicon>", "<combatanttypecustomcontent=");

			return uiText.Text;
		}

		/// <summary>
		/// Gets the the currency text.
		/// </summary>
		/// <returns>The currency gains of a combatant.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="currencyID">Currency ID.</param>
		/// <param name="count">Count.</param>
		public string GetCurrencyText(Combatant combatant, int currencyID, int count)
		{
			// The currency is looked up by its ID on every call. Unlike items and status values,
			// there is no hidden check here, so every currency drop always produces a line.
			Currency currency = ORK.Currencies.Get(currencyID);
			UIText uiText = this.currencyText.Current;
			uiText.ReplaceContent(currency);
			// The quantity is formatted by the currency from the given count. The same count can
			// therefore read differently for different currencies.
			uiText.Replace("<quantity>", currency.FormatQuantity(count));
			uiText.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>", "<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
										"<combatanttypename>", "<combatanttypeshortname>", "<combatanttypedescription>", "<combatanttypeicon>", "<combatanttypecustomcontent=");

			return uiText.Text;
		}

		/// <summary>
		/// Gets the the experience text for the total gains text.
		/// </summary>
		/// <returns>The exp text.</returns>
		/// <param name="status">Status to change.</param>
		/// <param name="change">Value change.</param>
		public string GetExperienceTotalText(StatusValueSetting status, int change)
		{
			// A hidden status value returns an empty string. The total gains text then gets
			// nothing for this value instead of a line that reveals it.
			if (status.hidden)
			{
				return "";
			}
			UIText uiText = this.experienceTotalText.Current;
			uiText.ReplaceContent(status);
			// Only the change is shown in the total text. No combatant exists at this level, so
			// the template offers no old or new value tags.
			uiText.Replace("<value>", status.FormatValue(change));

			return uiText.Text;
		}

		/// <summary>
		/// Gets the the experience text for the single combatat gains text.
		/// </summary>
		/// <returns>The exp text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="status">Status to change.</param>
		/// <param name="change">Value change.</param>
		/// <param name="oldValue">Old value.</param>
		/// <param name="newValue">New value.</param>
		public string GetExperiencePerCombatantText(Combatant combatant, StatusValueSetting status, int change, int oldValue, int newValue)
		{
			// As in the total text, a hidden status value gives an empty string. Callers can join
			// the results without filtering.
			if (status.hidden)
			{
				return "";
			}
			UIText uiText = this.experienceText.Current;
			uiText.ReplaceContent(status);
			// The change, old value and new value all go through the status value's own
			// formatting. This way they match the way that value is shown elsewhere. For example,
			// a change of 50 from 120 gives an old value of 120 and a new value of 170.
			uiText.Replace("<value>", status.FormatValue(change));
			uiText.Replace("<oldvalue>", status.FormatValue(oldValue));
			uiText.Replace("<newvalue>", status.FormatValue(newValue));
			// The combatant tags are replaced last, after all status value tags, using the
			// prefixed names. This keeps them apart from the status value's "<name>".
			uiText.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>", "<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
										"<combatanttypename>", "<combatanttypeshortname>", "<combatanttypedescription>", "<combatanttypeicon>", "<combatanttypecustomcontent=");
			return uiText.Text;
		}

		/// <summary>
		/// Gets the the normal SV text for the total gains text.
		/// </summary>
		/// <returns>The status value text.</returns>
		/// <param name="status">Status to change.</param>
		/// <param name="change">Value change.</param>
		public string GetNormalStatusValueTotalText(StatusValueSetting status, int change)
		{
			// A hidden status value returns an empty string, so it drops out of the total normal
			// status value text.
			if (status.hidden)
			{
				return "";
			}
			UIText uiText = this.normalSVTotalText.Current;
			uiText.ReplaceContent(status);
			uiText.Replace("<value>", status.FormatValue(change));

			return uiText.Text;
		}

		/// <summary>
		/// Gets the the normal SV text for the single combatat gains text.
		/// </summary>
		/// <returns>The status value text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="status">Status to change.</param>
		/// <param name="change">Value change.</param>
		/// <param name="oldValue">Old value.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="oldBaseValue">Old base value.</param>
		/// <param name="newBaseValue">New base value.</param>
		public string GetNormalStatusValuePerCombatantText(Combatant combatant, StatusValueSetting status, int change, int oldValue, int newValue,
																				int oldBaseValue, int newBaseValue)
		{
			if (status.hidden)
			{
				return "";
			}
			UIText uiText = this.normalSVText.Current;
			uiText.ReplaceContent(status);
			// The base values are separate from the current values. The old and new base values
			// are formatted the same way as the others, so a template can show both kinds side by
			// side.
			uiText.Replace("<value>", status.FormatValue(change));
			uiText.Replace("<oldvalue>", status.FormatValue(oldValue));
			uiText.Replace("<newvalue>", status.FormatValue(newValue));
			uiText.Replace("<oldbase>", status.FormatValue(oldBaseValue));
			uiText.Replace("<newbase>", status.FormatValue(newBaseValue));
			uiText.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>", "<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
										"<combatanttypename>", "<combatanttypeshortname>", "<combatanttypedescription>", "<combatanttypeicon>", "<combatanttypecustomcontent=");

			return uiText.Text;
		}
	}
}
