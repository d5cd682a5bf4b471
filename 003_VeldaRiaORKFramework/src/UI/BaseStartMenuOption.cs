using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base of start menu options; subclasses override the button, use and tick behaviour.
	/// </summary>
	public abstract class BaseStartMenuOption : BaseTypeData
	{
		[EditorHelp("Use Portrait", "The button displays a portrait when selected.", "")]
		[EditorFoldout("Portrait Settings", "Optionally display a portrait when selecting this option.", "")]
		public bool usePortrait = false;
		[EditorCondition("usePortrait", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public PortraitContent<Portrait> portrait;
		[EditorFoldout("Menu Button", "Define the content of this start menu option's button.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Button")]
		[EditorCondition("ShowButtonSetting", true)]
		[EditorEndCondition]
		public ContentInputCustom button = new ContentInputCustom();

		/// <summary>
		/// Should the button setting be displayed?
		/// </summary>
		public virtual bool ShowButtonSetting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Marks this option default as selected.
		/// </summary>
		public virtual bool AutoSelect
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the button content.
		/// </summary>
		public virtual UIButtonInputContent GetButton()
		{
			// Subclasses that call this get the portrait added when 'usePortrait' is on.
			UIButtonInputContent uibic = this.button.GetContent();
			if (this.usePortrait)
			{
				uibic.Portrait = this.portrait.GetPortrait();
			}
			return uibic;
		}

		/// <summary>
		/// Is this option still active and can be used?
		/// </summary>
		public virtual bool Accepted()
		{
			return true;
		}
		
		/// <summary>
		/// Uses this option.
		/// </summary>
		public virtual void Use()
		{
		}

		/// <summary>
		/// Updates this option. Returns true if the setting was used.
		/// </summary>
		public virtual bool Tick(IUIBox origin, bool isSelected)
		{
			return false;
		}
		
	#region Constructors
		public BaseStartMenuOption()
		{
		}

		public BaseStartMenuOption(string name)
		{
			// Uses the option name as the default button text.
			this.button = new ContentInputCustom(name);
		}
	#endregion
	}
}
