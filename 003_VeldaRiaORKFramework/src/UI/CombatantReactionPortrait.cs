/*
 * Wraps one reaction portrait setting whose concrete class is chosen by type name in the editor.
 * The type and settings fields must name the same class, and EditorAutoSetup rebuilds settings
 * whenever they drift apart.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	public class CombatantReactionPortrait : BaseData, IFoldoutInfo
	{
		[EditorHelp("React To", "Select when this reaction portrait will be used:","")]
		[EditorInfo(settingBaseType = typeof(BaseCombatantReactionPortrait), settingAutoSetup="settings")]
		public string type = typeof(StatusValueChangeCombatantReactionPortrait).ToString();
		[EditorSeparator()]
		public BaseCombatantReactionPortrait settings = new StatusValueChangeCombatantReactionPortrait();
		
		public CombatantReactionPortrait()
		{
		}
		
		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				if(!this.settings.IsType(this.type))
				{
					// The current settings' data is captured before the instance is replaced, so
					// the new instance is filled from it rather than starting blank.
					DataObject save = this.settings.GetData();

					object obj = ReflectionTypeHandler.Instance.CreateInstance(this.type,
						typeof(BaseCombatantReactionPortrait));
					if(obj is BaseCombatantReactionPortrait)
					{
						this.settings = (BaseCombatantReactionPortrait)obj;
						this.settings.SetData(save);
					}
					else
					{
						// If the type name does not give a reaction portrait class, this falls
						// back to the status value change class and rewrites type to match, so the
						// two fields stay in step.
						this.settings = new StatusValueChangeCombatantReactionPortrait();
						this.settings.SetData(save);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}
