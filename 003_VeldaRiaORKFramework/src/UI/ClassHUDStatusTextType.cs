/*
 * Shows a class's name, level, bonuses and equipped slot in HUD text. The class comes from a class
 * shortcut user or from a combatant's first found class; a ClassSlot user is handled when no class
 * is found. GetContent tries the class path first and then the slot path, and returns null when
 * neither applies. GetCombatant finds the owning combatant, so Register and Unregister can attach
 * and detach class change and level events on it.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Class", "Displays information of a class or class slot (name, level, etc.).\nIf the HUD's user is a combatant, uses the first found class of the combatant (order: single-class, first equipped class slot).")]
	public class ClassHUDStatusTextType : BaseHUDStatusTextType
	{
		#region Inspector
		/// <summary>
		/// When enabled, this takes priority over the content icon: the icons come from the class
		/// slot rather than the class.
		/// </summary>
		[EditorHelp("Use Slot Icon", "Use the icons of the class slot (if displayed) instead of the class's icons.")]
		public bool useSlotIcon = false;
		[EditorHelp("Use Content Icon", "Use the icon of the class.")]
		[EditorCondition("useSlotIcon", false)]
        [EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool useContentIcon = true;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorLabel("Class:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "Level:\n"
			+ "<level> = level, <levelmax> = maximum level\n"
			+ "<bonus> = status bonuses\n"
			+ "Class Slot (if coming from a class slot):\n"
			+ "<slotname> = name, <slotshortname> = short name, <slotdescription> = description, <sloticon> = icon, <slotcustomcontent=KEY> = custom content 'KEY'"
		)]
		[EditorEndFoldout]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name>");
		#endregion
		
		#region Properties
		protected override string Text
		{get{return this.text.Current.text;}}
		#endregion
		
		#region Public Methods
		public override UIText GetContent(DataCall call)
		{
			var cls = this.GetClass(call);
            if (cls != null)
			{
				var textObj = (UIText)this.text.Current;
                textObj.ReplaceContent(cls);

				if (this.useSlotIcon)
				{
                    // The icons come from the slot the class is equipped on.
                    textObj.UseContentIcons(cls.IsEquippedOn);
				}
				else if (this.useContentIcon)
				{
                    textObj.UseContentIcons(cls);
				}
				
                textObj.Replace("<level>", cls.LevelFormatted);
                textObj.Replace("<levelmax>", cls.MaxLevelFormatted);
                textObj.Replace("<bonus>", cls.GetBonusText());
                
                // The slot codes get their own names here, so the slot's name and icon don't
                // overwrite the class's <name> and <icon> codes filled above.
                textObj.ReplaceContent(cls.IsEquippedOn, "<slotname>", "<slotshortname>", "<slotdescription>", "<sloticon>", "<slotcustomcontent=");

				textObj.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				return textObj;
			}
			
			var slot = call.User as ClassSlot;
            if (slot != null)
            {
                var textObj = (UIText)this.text.Current;
                // An empty slot passes a null class here. The level and bonus codes below are
                // handled separately for that case.
                textObj.ReplaceContent(slot.Class);

                if (this.useSlotIcon)
				{
                    textObj.UseContentIcons(slot);
				}
				else if (this.useContentIcon)
				{
                    textObj.UseContentIcons(slot.Class);
				}

                // For an empty slot, the level and bonus codes become empty text instead of being
                // left in the output.
                if (slot.Class != null)
                {
                    textObj.Replace("<level>", slot.Class.LevelFormatted);
                    textObj.Replace("<levelmax>", slot.Class.MaxLevelFormatted);
                    textObj.Replace("<bonus>", slot.Class.GetBonusText());
                }
                else
                {
                    textObj.Replace("<level>", "");
                    textObj.Replace("<levelmax>", "");
                    textObj.Replace("<bonus>", "");
                }
                
                textObj.ReplaceContent(slot, "<slotname>", "<slotshortname>", "<slotdescription>", "<sloticon>", "<slotcustomcontent=");
				
				textObj.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				return textObj;
			}
			
			return null;
		}
		
		/// <summary>
		/// Looks for a class shortcut on the user first, and only then for a combatant's first
		/// found class. Overriding this changes which class GetContent shows.
		/// </summary>
		protected virtual ClassShortcut GetClass(DataCall call)
		{
            var cls = call.User.ToClassShortcut();
            if (cls == null)
            {
                var combatant = call.User.ToCombatant();
                if (combatant != null)
                {
                    cls = combatant.Class.GetFirstFoundClass();
                }
            }
			
			return cls;
		}
		
        /// <summary>
        /// Finds the owner in a fixed order: the class shortcut's owner, then the slot's owner,
        /// then the user as a combatant. It returns null if none applies.
        /// </summary>
        protected virtual Combatant GetCombatant(DataCall call)
        {
            var cls = call.User.ToClassShortcut();
			if (cls != null)
			{
				return cls.Owner;
			}
			
			var slot = call.User as ClassSlot;
            if (slot != null)
			{
				return slot.Owner;
			}
			
            var combatant = call.User.ToCombatant();
            if (combatant != null)
            {
                return combatant;
            }

            return null;
        }

        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			var combatant = this.GetCombatant(call);
			if (combatant != null)
            {
				combatant.Events.ClassChangedSimple += notify;
				// The "<level" prefix covers both <level> and <levelmax>, so level events are only
				// watched when one of them is shown.
				if (this.Text.Contains("<level"))
				{
					combatant.Events.ClassLevelChangedSimple += notify;
				}
            }
        }
		
		/// <summary>
		/// Resolves the combatant and checks the text the same way Register does, so the same
		/// handlers are removed.
		/// </summary>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var combatant = this.GetCombatant(call);
			if (combatant != null)
            {
				combatant.Events.ClassChangedSimple -= notify;
				if (this.Text.Contains("<level"))
				{
					combatant.Events.ClassLevelChangedSimple -= notify;
				}
            }
		}
		#endregion
	}
}
