/*
 * Builds a HUD text naming the attribute selected by a combatant's defence modifier ID, taking the
 * DefenceModifierID passed as the call's user. GetContent asks valueOrigin for an attribute index
 * and uses the preview text when that index differs from the current ID. It then fills in that
 * attribute's content, replacing the name codes with the unknown text when the bestiary doesn't
 * know the ID. Register and Unregister attach the same notify to the ID's change event and the
 * value origin.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;

	[EditorSettingInfo("Defence Modifier ID", "Displays the a combatant's defence modifier ID.")]
	public class DefenceModifierIDHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Use Content Icon", "Use the icon of the defence modifier attribute.")]
		public bool useContentIcon = true;

		[EditorHelp("Ignore Bestiary", "Ignore if the combatant's bestiary information is known or not.")]
		public bool ignoreBestiary = false;

		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\nParent Modifier:\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, " +
			"<typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new TextContent("<name>");

		[EditorHelp("Preview Text", "The text that will be displayed for preview changes.")]
		[EditorFoldout("Preview Text", "The text that will be displayed for preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\nParent Modifier:\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, " +
			"<typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("PreviewText")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		[EditorEndCondition]
		public LanguageData<TextContent> previewText = new TextContent("<name>");

		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		public override UIText GetContent(DataCall call)
		{
			var defenceModifierID = call.User as DefenceModifierID;
			if (defenceModifierID != null)
			{
				int preview = 0;
				// The origin writes the attribute index to show into preview; it indexes
				// Setting.attribute directly, so it must be a valid index there.
				if (this.valueOrigin.GetDefenceModifiereID(defenceModifierID, ref preview))
				{
					// Differing from GetID() means a preview picks another attribute: with GetID()
					// 0 and preview 2, previewText is filled from attribute 2.
					UIText newText = (preview != defenceModifierID.GetID() ? this.previewText.Current : this.text.Current);
					// check bestiary
					var bestiary = this.ignoreBestiary ? null : defenceModifierID.Owner.Bestiary;
					// Known when the bestiary is ignored or missing, complete, or flags this
					// modifier setting's ID; the flag is per modifier, not per attribute.
					if (bestiary == null || bestiary.IsComplete || bestiary.status.defenceModifierID[defenceModifierID.Setting.ID])
					{
						// fill in content
						newText.ReplaceContent(defenceModifierID.Setting.attribute[preview]);
						if (this.useContentIcon)
						{
							newText.UseContentIcons(defenceModifierID.Setting.attribute[preview]);
						}
					}
					else
					{
						// content not known
						newText.Replace("<name>", ORK.Game.Bestiary.Settings.defenceModifierID.unknownText.Current);
						// Both name codes are replaced with the unknown text before any
						// ReplaceContent call, so the attribute content filled in afterwards can
						// no longer put the real names there.
						newText.Replace("<shortname>", ORK.Game.Bestiary.Settings.defenceModifierID.unknownText.Current);
						newText.ReplaceContent(null, "", "", "<description>", "<icon>",
							"<customcontent=", "", "", "", "", "");
						newText.ReplaceContent(defenceModifierID.Setting.attribute[preview]);
					}
					// fill in special content
					newText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					return newText;
				}
			}

			return null;
		}

		/// <summary>
		/// Subscribes to the DefenceModifierID's own SimpleChanged event, so changes it raises
		/// refresh the text; Unregister must get the same notify to remove it.
		/// </summary>
		public override void Register(DataCall call, Notify notify,
			ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			var defenceModifierID = call.User as DefenceModifierID;
			if (defenceModifierID != null)
			{
				defenceModifierID.SimpleChanged += notify;
				this.valueOrigin.Register(notify);
			}
		}

		public override void Unregister(DataCall call, Notify notify,
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var defenceModifierID = call.User as DefenceModifierID;
			if (defenceModifierID != null)
			{
				defenceModifierID.SimpleChanged -= notify;
				this.valueOrigin.Unregister(notify);
			}
		}
	}
}
