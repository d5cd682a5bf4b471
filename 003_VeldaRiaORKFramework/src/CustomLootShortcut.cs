/*
 * Wraps a custom loot settings object and a quantity so the loot can appear in the UI as shortcut
 * content. Name, description, icons and custom content are forwarded to the settings. Portraits
 * are picked from the settings' portrait array by type, and the quantity is kept locally. The use,
 * targeting, dropping, equality and preview members return false, an empty list or null. Saving
 * stores nothing and loading does nothing, so the shortcut serves display only.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	using UnityEngine;
	using VeldaRia.Makinom.Schematics;
	
	public class CustomLootShortcut : IShortcut, IContent, ISaveData, IPreviewable, IPortraitContent, IContentCombatantInfo
	{
		private CustomLootSettings settings;
		/// <summary>
		/// Kept exactly as given, including negative values such as the -1 that
		/// CustomLootSettings.Create passes when no quantity is used.
		/// </summary>
		private int quantity = 0;
		
		public CustomLootShortcut(CustomLootSettings settings, int quantity)
		{
			this.settings = settings;
			this.quantity = quantity;
		}
		
		public int Quantity {
			get {
				return this.quantity;
			}
			set {
				this.quantity = value;
			}
		}
		
		public string QuantityFormatted {
			get {
				return this.FormatQuantity(this.Quantity);
			}
		}

		public string FormatQuantity(int quantity)
		{
			// Uses the item quantity format, so loot quantities are displayed the same way as item
			// counts.
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		public int ID {
			get {
				// Fixed at -1 for every instance; no per-loot identifier is kept.
				return -1;
			}
		}
		
		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}
		
		public bool CanUse(Combatant combatant, bool checkTime, bool checkUseCosts)
		{
			return false;
		}
		
		public IShortcut GetCopy(int quantity)
		{
			// The copy shares the same settings object and differs only in its quantity.
			return new CustomLootShortcut(this.settings, quantity);
		}
		
		public string GetDescription()
		{
			return this.settings.GetDescription();
		}
		
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		
		public Texture GetIconTexture()
		{
			return this.settings.GetIconTexture();
		}
		
		public virtual Sprite GetIconSprite()
		{
			return this.settings.GetIconSprite();
		}

		public string GetIconTextCode()
		{
			return this.settings.GetIconTextCode();
		}
		
		public virtual string GetCustomContent(string contentKey)
		{
			return this.settings.GetCustomContent(contentKey);
		}

		public string GetInfo(Combatant c)
		{
			// A quantity of 3 yields its formatted text, while 0 or the -1 no-quantity marker
			// yields an empty string.
			return this.quantity > 0 ? this.QuantityFormatted : "";
		}
		
		public string GetName()
		{
			return this.settings.GetName();
		}
		
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// A linear search returns the first portrait whose type matches, or null when none
			// match or the array is empty.
			for (int i = 0; i < this.settings.portrait.Length; i++) {
				if (this.settings.portrait[i].portraitType.Is(portraitType)) {
					return this.settings.portrait[i];
				}
			}
			return null;
		}
		
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return new List<Combatant>();
		}
		
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}
		
		public string GetShortName()
		{
			return this.settings.GetShortName();
		}
		
		public bool IsDropable()
		{
			return false;
		}
		
		public bool IsEqual(IShortcut shortcut)
		{
			// Always false, so no custom loot shortcut counts as equal to another, not even to
			// itself.
			return false;
		}
		
		public bool IsUseable(UseableIn useIn)
		{
			return false;
		}
		
		/// <summary>
		/// Nothing is restored; SaveGame likewise returns a new, empty DataObject.
		/// </summary>
		public void LoadGame(DataObject data)
		{}
		
		public DataObject SaveGame()
		{
			return new DataObject();
		}
		
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}
	}
}
