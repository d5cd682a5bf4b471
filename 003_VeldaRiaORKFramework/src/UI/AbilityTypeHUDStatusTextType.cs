/*
 * Builds the HUD text for an ability type and its parent type. The type is taken from an ability
 * shortcut (its main type, or a secondary type at a chosen index) or from an AbilityType passed
 * directly as the user. GetContent picks the type and fills the content and icon codes, then fills
 * the variable codes from the ability or from the variable origin. Register repeats the type
 * choice and, when content variables are on, watches the ability's variables; otherwise it defers
 * to the base variable-origin registration.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Ability Type", "Displays information of an ability type or an ability's ability type or secondary ability types.")]
	public class AbilityTypeHUDStatusTextType : BaseHUDStatusTextType
	{
		#region Inspector
		[EditorHelp("Use Content Icon", "Use the icon of the ability type.")]
		public bool useContentIcon = true;
		[EditorHelp("Use Content Variables", "Use variables attached to the shortcut for variable text codes (only abilities).", "")]
		[EditorSeparator]
		public bool useContentVariables = false;
		
		[EditorHelp("Use Secondary Type", "Use a secondary ability type of a defined index (e.g. index 0 for the 1st secondary ability type).\n"
			+ "No ability type will be displayed if no secondary type for the defined index exists."
			+ "If disabled, uses the main ability type.\nOnly used when displaying the ability type of an ability.")]
		[EditorSeparator]
		public bool useSecondaryType = false;
		[EditorHelp("Secondary Type Index", "Define the index of the secondary type that will be used.\n"
			+ "e.g. index 0 for the 1st secondary ability type, index 1 for the 2nd secondary ability type, etc.\n"
			+ "No ability type will be displayed if no secondary type for the defined index exists.")]
		[EditorLimit(0)]
		[EditorCondition("useSecondaryType", true)]
        [EditorEndCondition]
		public int secondaryTypeIndex = 0;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Ability Type:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "Parent Ability Type:\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"
		)]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
		#endregion
		
		#region Properties
		public override bool ShowVariableOrigin {get {return !this.useContentVariables;}}
		
		protected override string Text
		{get{return this.text.Current.text;}}
		#endregion
		
		#region Public Methods
		public override UIText GetContent(DataCall call)
		{
            var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
			if (shortcut != null)
			{
                // A secondary type index with no matching type yields null. GetContent then skips
                // to returning null, so nothing is produced for that ability.
                var type = this.useSecondaryType ? shortcut.Setting.GetSecondaryType(this.secondaryTypeIndex) : shortcut.Setting.TypeData;
                if (type != null)
                {
					var textObj = (UIText)this.text.Current;
					
					// The parent type is passed alongside so the <type...> codes describe the
					// type's parent.
					textObj.ReplaceContent(type, type.ParentType);

                    if (this.useContentIcon)
                    {
                        textObj.UseContentIcons(type);
                    }
                    
					if (this.useContentVariables)
                    {
						IVariableSource varSource = shortcut;
						textObj.ReplaceSpecials(varSource != null && varSource.HasVariables ? varSource.Variables : null);
                    }
                    else
                    {
                        textObj.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                    }
					return textObj;
				}
			}
			else if (call.User is AbilityType)
			{
				var type = (AbilityType)call.User;
					
				var textObj = (UIText)this.text.Current;
					
				textObj.ReplaceContent(type, type.ParentType);

				if (this.useContentIcon)
				{
					textObj.UseContentIcons(type);
				}
                    
				if (this.useContentVariables)
				{
					textObj.ReplaceSpecials(null);
				}
				else
				{
					textObj.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				}
				return textObj;
			}
			
			return null;
		}

        /// <summary>
        /// Content variables are only hooked when an ability resolves to a type, the same condition
        /// under which GetContent returns text.
        /// </summary>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
			if (!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}
			
            var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
			if (shortcut != null)
			{
                var type = this.useSecondaryType ? shortcut.Setting.GetSecondaryType(this.secondaryTypeIndex) : shortcut.Setting.TypeData;
                if (type != null)
                {
					if (this.useContentVariables)
					{
						IVariableSource varSource = shortcut;
						if (varSource != null)
						{
							varSource.Variables.Changed += notify;
							
							if (unregisterHandlers == null)
							{
								// The pooled list is created on demand, and the variables are
								// added so the caller can release this subscription later.
								unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
							}
							unregisterHandlers.Add(varSource.Variables);
						}
                    }
                }
            }
        }
		#endregion
	}
}
