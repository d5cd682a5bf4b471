/*
 * Wraps an options menu inside a menu screen part, forwarding opening, closing, focus, selection
 * and refresh calls to it. Each call resolves the target menu anew, so it goes either to this
 * part's own menu or to the shared default one.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/*
	 * OptionsCategoryMenuPart
	 */
	
	[EditorSettingInfo("Options (Category)", "Displays an options menu for option categories defined in 'UI > Option Categories'.")]
	public class OptionsCategoryMenuPart : BaseMenuPart
	{
		[EditorCondition("useCustomMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public OptionsMenu optionsMenu = null;
		
		[EditorHelp("Use Custom Menu", "Use a custom options menu.\nIf disabled, the default options menu defined in 'UI > Option Categories > General Settings' will be used.")]
		public bool useCustomMenu = false;
		
		public OptionsCategoryMenuPart()
		{
		}
		
		/// <summary>
		/// Evaluated on every access, so changing useCustomMenu redirects all later forwarded calls
		/// at once.
		/// </summary>
		public virtual OptionsMenu Menu
		{
			get
			{
				return (this.useCustomMenu == true ? this.optionsMenu : ORK.Options.optionsMenu);
			}
		}
		
		/// <summary>
		/// Reading reports whether the menu is opened, not the value last set, so a closed menu
		/// reads as not controllable.
		/// </summary>
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				this.Menu.Controlable = value;
			}
		}
		public override bool IsOpened
		{
			get
			{
				return this.Menu.IsOpened;
			}
		}
		public override bool IsClosed
		{
			get
			{
				return this.Menu.IsClosed;
			}
		}
		
		public override bool FocusFirst()
		{
			return this.Menu.FocusFirst();
		}
		public override bool IsFocused()
		{
			return this.Menu.IsFocused();
		}
		public override bool ShowFirstDescription()
		{
			return this.Menu.ShowFirstDescription();
		}
		public override void ResetSelection()
		{
			this.Menu.ResetSelection();
		}
		
		public override void Refresh()
		{
			// The part's refresh flag is cleared before the menu is rebuilt.
			this.markRefresh = false;
			this.Menu.Refresh();
		}
		
		public override void Show(MenuScreen s)
		{
			// The screen is kept on the part before the menu is shown on it.
			this.screen = s;
			this.Menu.Show(this.screen);
		}
		
		/// <summary>
		/// Left empty, so a combatant change leaves the options menu untouched.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
		}
		
		public override void Close(bool closeImmediately)
		{
			this.Menu.Close(closeImmediately);
		}
		
		/// <summary>
		/// A change of selection shows the menu's first description again.
		/// </summary>
		public virtual void SelectionChanged()
		{
			this.ShowFirstDescription();
		}
	}
}
