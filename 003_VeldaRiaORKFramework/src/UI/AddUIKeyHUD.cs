/*
 * Holds editor settings that decide which HUD, if any, is attached to a UIText, and applies them
 * in Add. With type HUD the selected HUD asset is used. With type UI key setup the HUD comes from
 * the content passed in, looked up by uiKey on whichever supported content kind it is, with an
 * optional empty UI fallback. Has lets callers skip Add when the type is None.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class AddUIKeyHUD : BaseData
	{
		[EditorHelp("HUD", "HUD added to the main content.\nSelect no HUD to only use the displaying UI's HUD.")]
		[EditorCondition("type", AddUIKeyHUDType.HUD)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<HUDAsset> hud;

		[EditorHelp("HUD Type", "Select which HUD content is used:\n- None: No HUD is displayed.\n- HUD: Uses a defined HUD.\n- UI Key Setup: Add the displayed content's UI setup (identified by a UI key). Supports UI setups for shortcuts, research items, etc.")]
		public AddUIKeyHUDType type = AddUIKeyHUDType.None;

		[EditorHelp("UI Key", "Define the key that identifies the used UI setup (e.g. shortcut UI, research item UI, etc.).\nThe UI setup with a matching key will be used (or the default setup without a key if no matching key is found).")]
		[EditorWidth(true)]
		[EditorCondition("type", AddUIKeyHUDType.UIKeySetup)]
		public string uiKey = "";
		
		[EditorHelp("Use Empty UI", "Use the 'Empty UI' if no supported content is displayed.\n'Empty UI' is defined in 'UI > Shortcut Settings' and isn't limited to displaying shortcuts.")]
		[EditorEndCondition]
		public bool useEmptyUI = false;

		public AddUIKeyHUD()
		{
		}

		public virtual bool Has
		{
			get
			{
				// True for both HUD and UI key setup.
				return AddUIKeyHUDType.None != this.type;
			}
		}

		/// <summary>
		/// Only ever sets text.hud; with type None, or with UI key setup, unsupported content and
		/// useEmptyUI off, text.hud is left as it was. user is handed to each UIHUD created here.
		/// </summary>
		public virtual void Add(UIText text, object user, object uiKeyContent)
		{
			if (AddUIKeyHUDType.UIKeySetup == this.type)
			{
				// The type checks run in order and the first match wins, so content of more than
				// one of these kinds uses the earliest branch.
				if (uiKeyContent is IUIShortcut)
				{
					text.hud = new UIHUD(((IUIShortcut)uiKeyContent).GetUISettings().Get(this.uiKey).Get(), user);
				}
				else if (uiKeyContent is ResearchItem)
				{
					text.hud = new UIHUD(((ResearchItem)uiKeyContent).GetResearchItemUI(this.uiKey), user);
				}
				else if (uiKeyContent is StatusEffect)
				{
					text.hud = new UIHUD(((StatusEffect)uiKeyContent).Setting.GetEffectUI(this.uiKey), user);
				}
				else if (uiKeyContent is StatusValue)
				{
					text.hud = new UIHUD(((StatusValue)uiKeyContent).Setting.GetStatusValueUI(this.uiKey), user);
				}
				else if (uiKeyContent is DragShortcutWrapper && ((DragShortcutWrapper)uiKeyContent).Shortcut is IUIShortcut)
				{
					text.hud = new UIHUD(((IUIShortcut)((DragShortcutWrapper)uiKeyContent).Shortcut).GetUISettings().Get(this.uiKey).Get(), user);
				}
				else if (this.useEmptyUI)
				{
					text.hud = new UIHUD(ORK.ShortcutSettings.defaultEmptyUI.Get(this.uiKey).Get(), user);
				}
			}
			else if (AddUIKeyHUDType.HUD == this.type)
			{
				text.hud = new UIHUD(this.hud.StoredAsset, user);
			}
		}
	}
}
