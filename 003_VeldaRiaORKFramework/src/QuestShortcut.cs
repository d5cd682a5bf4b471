using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Quest shortcut.
	/// </summary>
	public class QuestShortcut : IPriceShortcut{
		
		private QuestSetting setting;
		private bool ignoreConditions=false;
		/// <summary>
		/// Quantity is stored and saved but no buy or sell rule in this class reads it.
		/// </summary>
		private int quantity=0;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.QuestShortcut"/> class.
		/// </summary>
		public QuestShortcut(){
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.QuestShortcut"/> class.
		/// </summary>
		/// <param name="quest">Quest setting.</param>
		/// <param name="ignoreConditions">If set to <c>true</c> ignore conditions.</param>
		/// <param name="quantity">Quantity.</param>
		public QuestShortcut(QuestSetting quest, bool ignoreConditions, int quantity){
			this.setting=quest;
			this.ignoreConditions=ignoreConditions;
			this.quantity=quantity;
		}
		
		/// <summary>
		/// Gets a copy of this shortcut.
		/// </summary>
		/// <returns>The copy.</returns>
		/// <param name="quantity">Quantity of the copy.</param>
		public IShortcut GetCopy(int quantity){
			// The copy is built through a save and load round trip, so it gets the quest by GUID
			// lookup and the saved quantity; ignoreConditions is not saved and stays false on the
			// copy.
			QuestShortcut newShortcut=new QuestShortcut();
			newShortcut.LoadGame(this.SaveGame());
			// A negative quantity keeps the copied quantity; zero or more replaces it.
			if(quantity>=0){
				newShortcut.quantity=quantity;
			}
			return newShortcut;
		}
		
		/// <summary>
		/// Determines whether this instance is equal the specified shortcut.
		/// </summary>
		/// <returns><c>true</c> if this instance is equal the specified shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut to compare with.</param>
		public bool IsEqual(IShortcut shortcut){
			if(shortcut is QuestShortcut){
				// Equality looks only at the quest setting, so two shortcuts for the same quest
				// with different quantities or condition flags are equal.
				return ((QuestShortcut)shortcut).setting==this.setting;
			}
			return false;
		}
		
		#region Interface implementation
		
		/// <summary>
		/// Gets the setting of the quest.
		/// </summary>
		/// <value>The setting.</value>
		public QuestSetting Setting{
			get{
				return this.setting;
			}
		}
		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity{
			get{
				return this.quantity;
			}
			set{
				this.quantity=value;
			}
		}
		
		/// <summary>
		/// Gets the quantity formatted.
		/// </summary>
		/// <value>The quantity formatted.</value>
		public string QuantityFormatted{
			get{
				return this.FormatQuantity(this.Quantity);
			}
		}
		
		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="quantity">The quantity to format.</param>
		public string FormatQuantity(int quantity){
			// Quest quantities reuse the item quantity format; NumberFormatSettings has no
			// separate quest format.
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		/// <summary>
		/// Determines whether this instance is useable in the specified usableIn.
		/// </summary>
		/// <returns><c>true</c> if this instance is usable in the specified usableIn; otherwise, <c>false</c>.</returns>
		/// <param name="useIn">Useable in.</param>
		public bool IsUseable(UseableIn useIn){
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance can be used by the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can be used by the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">The combatant to check.</param>
		public bool CheckConditions(Combatant combatant){
			// With ignoreConditions set, the quest's own conditions are never checked, so a null
			// setting is only dereferenced when conditions are not ignored.
			return this.ignoreConditions || this.Setting.CheckConditions(combatant);
		}
		
		/// <summary>
		/// Gets a value indicating whether the conditions are ignored.
		/// </summary>
		/// <value><c>true</c> if the conditions are ignored; otherwise, <c>false</c>.</value>
		public bool IgnoreConditions{
			get{
				return this.ignoreConditions;
			}
		}
		
		/// <summary>
		/// Gets if this shortcut can be sold.
		/// </summary>
		/// <value><c>true</c> if sellable; otherwise, <c>false</c>.</value>
		public virtual bool Sellable{
			get{
				return false;
			}
		}
		
		/// <summary>
		/// Can this shortcut be bought.
		/// </summary>
		/// <returns><c>true</c>, if buy was caned, <c>false</c> otherwise.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			// The quest's buyPrice carries the whole buy cost; the two null arguments are passed
			// the same way in every buy price call here.
			return this.Setting.buyPrice.CanBuy(currency, combatant, null, null, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the buy price text.
		/// </summary>
		/// <returns>The buy price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			return this.Setting.buyPrice.GetBuyPriceText(currency, combatant, null, null, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the HUD buy price cost as a list of HUDCostWrappers.
		/// </summary>
		/// <param name="list">The list to add the HUD costs to.</param>
		/// <param name="currency">The currency to use.</param>
		/// <param name="combatant">The combatant that uses the shortcut.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			this.Setting.buyPrice.GetHUDBuyPriceCost(list, currency, combatant, null, null, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets a list of shortcuts representing this price.
		/// </summary>
		/// <returns>The sell price shortcuts.</returns>
		/// <param name="currency">The combatant's currency.</param>
		/// <param name="combatant">The combatant that uses the shortcut.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant){
			return this.Setting.buyPrice.GetBuyPriceShortcuts(currency, combatant, null, null);
		}
		
		/// <summary>
		/// Use the currency's buy price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			this.Setting.buyPrice.UseBuyPrice(currency, combatant, null, null, quantity, priceModifier);
		}

		/// <summary>
		/// Gets the sorting value for buy prices.
		/// </summary>
		/// <returns>The sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity){
			return this.Setting.buyPrice.GetBuyPriceSorting(combatant, null, null, quantity);
		}

		/// <summary>
		/// Combines the buy price costs.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			this.Setting.buyPrice.CombineBuyPrice(list, currency, combatant, null, null, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the max quantity.
		/// </summary>
		/// <returns>The max quantity.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier){
			// Always one, so a shop never offers more than a single copy of a quest per purchase,
			// whatever the currency.
			return 1;
		}
		
		/// <summary>
		/// Can this shortcut be sold.
		/// </summary>
		/// <returns><c>true</c>, if sell was caned, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanSell(Combatant combatant){
			// Quests cannot be sold; all sell price members below return empty values or do
			// nothing to match.
			return false;
		}

		/// <summary>
		/// Gets the sell price text.
		/// </summary>
		/// <returns>The sell price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
			// Empty text rather than null, so callers that show the sell price still get a string.
			return "";
		}
		
		/// <summary>
		/// Gets the HUD sell price cost as a list of HUDCostWrappers.
		/// </summary>
		/// <param name="list">The list to add the HUD costs to.</param>
		/// <param name="currency">The currency to use.</param>
		/// <param name="combatant">The combatant that uses the shortcut.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
		}
		
		/// <summary>
		/// Gets a list of shortcuts representing this price.
		/// </summary>
		/// <returns>The sell price shortcuts.</returns>
		/// <param name="currency">The combatant's currency.</param>
		/// <param name="combatant">The combatant that uses the shortcut.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant){
			// Returns null, not an empty list as GetPossibleTargets does; callers must check for
			// null.
			return null;
		}
		
		/// <summary>
		/// Use the currency's sell price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
		}

		/// <summary>
		/// Gets the sorting value for sell prices.
		/// </summary>
		/// <returns>The sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity){
			return 0;
		}

		/// <summary>
		/// Combines the sell price costs.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier){
		}

		#endregion
		
		#region IContent implementation
		
		/// <summary>
		/// Gets the ID of the instance.
		/// </summary>
		/// <value>The I.</value>
		public int ID{
			get{
				// All IContent members forward to the setting and throw if LoadGame found no quest
				// for the saved GUID.
				return this.Setting.ID;
			}
		}
		
		/// <summary>
		/// Gets the content which this instance belongs to.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent(){
			return this.Setting.GetTypeContent();
		}
		
		/// <summary>
		/// Gets the name of the instance.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName(){
			return this.Setting.GetName();
		}
		/// <summary>
		/// Gets the short name of the instance.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName(){
			return this.Setting.GetShortName();
		}
		/// <summary>
		/// Gets the description of the instance.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription(){
			return this.Setting.GetDescription();
		}
		
		/// <summary>
		/// Gets the icon text code of the instance.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode(){
			return this.Setting.GetIconTextCode();
		}
		/// <summary>
		/// Gets the icon texture of the instance.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture(){
			return this.Setting.GetIconTexture();
		}
		
		/// <summary>
		/// Gets the icon sprite of the instance.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite(){
			return this.Setting.GetIconSprite();
		}
		
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey){
			return this.Setting.GetCustomContent(contentKey);
		}
		#endregion
		
		#region IShortcut implementation
		
		/// <summary>
		/// Gets a drag of this shortcut.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">The user of the shortcut.</param>
		public DragShortcutWrapper GetDrag(Combatant user){
			return new DragShortcutWrapper(this, user);
		}
		
		/// <summary>
		/// Determines whether instance can be dropped.
		/// </summary>
		/// <returns><c>true</c> if this instance is dropable; otherwise, <c>false</c>.</returns>
		public bool IsDropable(){
			return false;
		}
		
		/// <summary>
		/// Determines wether this instance can be used by the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can be used by the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="c">The specified combatant.</param>
		/// <param name="checkTime">If set to <c>true</c> check time restrictions.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> check the use costs.</param>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts){
			return false;
		}
		
		/// <summary>
		/// Uses the shortcut.
		/// </summary>
		/// <returns><c>true</c>, if it was used, <c>false</c> otherwise.</returns>
		/// <param name="user">The user of the shortcut.</param>
		/// <param name="targets">The targets.</param>
		/// <param name="useAction">If set to <c>true</c> create an use action.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction){
			return false;
		}

		/// <summary>
		/// Gets all possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User of this shortcut.</param>
		/// <param name="available">Available combatants.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available){
			return new List<Combatant>();
		}

		/// <summary>
		/// Can this shortcut target given combatant?
		/// </summary>
		/// <returns><c>true</c> if this instance can target the specified user target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User of this shortcut.</param>
		/// <param name="target">Target.</param>
		public bool CanTarget(Combatant user, Combatant target){
			return false;
		}
		
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType){
			// Reads the field directly, with the same null behaviour as the Setting property.
			return this.setting.GetPortrait(portraitType);
		}

		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="selectedPreview">Selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview){
			return null;
		}
		
		#endregion
		
		#region ISaveData implementation
		
		/// <summary>
		/// Saves the data of the game.
		/// </summary>
		public DataObject SaveGame(){
			// Only the quest GUID, the quantity and the type name are saved; ignoreConditions is
			// not, so it resets to false after loading.
			DataObject data=new DataObject();
			data.Set("questGUID", this.setting.GUID);
			data.Set("quantity", this.quantity);
			// The type entry lets the serializer rebuild the right shortcut class when loading.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			return data;
		}
		
		/// <summary>
		/// Loads the data of the game.
		/// </summary>
		public void LoadGame(DataObject data){
			// Null data leaves the shortcut unchanged, which keeps a null setting on a new
			// instance.
			if(data!=null){
				string questGUID="";
				data.Get("questGUID", ref questGUID);
				// Reads straight into the field, so a missing key keeps the current quantity.
				data.Get("quantity", ref this.quantity);
				// An empty GUID is passed to the lookup as is when the key is missing.
				this.setting=ORK.Quests.Get(questGUID);
			}
		}
		
		#endregion
	}
}
