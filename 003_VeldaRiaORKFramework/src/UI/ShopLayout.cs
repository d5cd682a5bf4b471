/*
 * A configuration record for one shop screen, edited through attribute-driven editor fields and
 * kept as an indexed data entry. Its public fields set how the shop closes, when buying and
 * selling are available, how quantities are picked, what happens per kind of purchased content,
 * who the shop user is, and the settings of each UI box part (name, buy/sell, types, list,
 * description, info, user info, questions). The editor attributes pair up: a foldout or condition
 * opened on one field stays open across later fields until a matching end attribute closes it, so
 * moving a field can change which section it appears in. SetData loads stored values through the
 * base class and then reads one extra key into displayList. GetPurchaseSelection picks one of the
 * four purchase selection fields based on the kind of content a shortcut wraps.
 */
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI{

	/// <summary>
	/// Shop UI layout.
	/// </summary>
	public class ShopLayout : BaseIndexData{

		#region Editor

		/// <summary>
		/// The "Shop Layout Settings" foldout opened here is not closed until the sorting field,
		/// whose EditorEndFoldout(2) ends both it and the sorting foldout. Every field from here
		/// down to sorting is grouped under it.
		/// </summary>
		[EditorHelp("Name", "The name of this shop layout.", ""),
			EditorFoldout("Shop Layout Settings", "Set the name and base settings of this shop layout.", ""),
			EditorWidth(true)]
		public string name = "";

		[EditorHelp("Use Close Key", "The shop can be closed directly by an input key.", ""),
			EditorSeparator, EditorTitleLabel("Close Shop Input Key")]
		public bool useCloseKey = false;
		/// <summary>
		/// Shown only while useCloseKey is true; the UIBoxAudioType.Cancel argument sets the audio
		/// type this key starts with.
		/// </summary>
		[EditorHelp("Close Input Key", "Select the input key used to close the shop.", ""),
			EditorCondition("useCloseKey", true), EditorEndCondition]
		public AudioInputSelection closeKey = new AudioInputSelection(UIBoxAudioType.Cancel);

		/// <summary>
		/// When false, an empty buyable list disables the Buy choice rather than opening an empty
		/// buy mode.
		/// </summary>
		[EditorHelp("Buy Without Items", "Buying items can also be accessed without any items to buy.\n" +
			"If disabled, the 'Buy' button will be disabled when no items can be bought.", ""),
			EditorSeparator, EditorTitleLabel("Options")]
		public bool buyWithoutItems = false;
		/// <summary>
		/// Works together with buyWithoutItems: with auto close on, buying the last item ends buy
		/// mode even if an empty list could otherwise have been opened.
		/// </summary>
		[EditorHelp("Auto Close Buy", "Buying items will automatically be closed when the last item has been bought.\n" +
			"If disabled, the shop will remain in buying mode even if no items are available.", "")]
		public bool buyAutoClose = true;

		[EditorHelp("Sell Without Items", "Selling items can also be accessed without any items to sell.\n" +
			"If disabled, the 'Sell' button will be disabled when no items can be sold.", "")]
		public bool sellWithoutItems = false;
		[EditorHelp("Auto Close Sell", "Selling items will automatically be closed when the last item has been sold.\n" +
			"If disabled, the shop will remain in selling mode even if no items are available.", "")]
		public bool sellAutoClose = true;

		/// <summary>
		/// The condition reaches into a nested field of buyQuantityDetails, which is declared
		/// further down. This quantity call is offered only while that details option is off, so
		/// the plain quantity selection and the details-based one are alternatives.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Buy Quantity"),
			EditorCondition("buyQuantityDetails.useQuantityDetails", false), EditorEndCondition]
		public QuantityCall buyQuantity = new QuantityCall();

		/// <summary>
		/// Same pairing as buyQuantity, but tied to sellQuantityDetails instead.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Sell Quantity"),
			EditorCondition("sellQuantityDetails.useQuantityDetails", false), EditorEndCondition]
		public QuantityCall sellQuantity = new QuantityCall();

		/// <summary>
		/// The string array adds a nested "Item Purchases" foldout inside "Purchase Mode Settings".
		/// The following purchase fields open their own foldouts inside it, and the
		/// EditorEndFoldout(2) on aiRulesetPurchase closes both its own and the outer one.
		/// </summary>
		[EditorFoldout("Purchase Mode Settings", "Define what happens when purchasing different content from the shop.", "",
			new string[]{ "Item Purchases", "Define what happens when purchasing items.", "" }), EditorEndFoldout]
		public ShopPurchaseSelection itemPurchase = new ShopPurchaseSelection();
		[EditorFoldout("Equipment Purchases", "Define what happens when purchasing equipment.", ""), EditorEndFoldout]
		public ShopPurchaseSelection equipPurchase = new ShopPurchaseSelection();
		[EditorFoldout("AI Behaviour Purchases", "Define what happens when purchasing AI behaviours.", ""), EditorEndFoldout]
		public ShopPurchaseSelection aiBehaviourPurchase = new ShopPurchaseSelection();
		/// <summary>
		/// One of four selections returned by GetPurchaseSelection. Content that is none of these
		/// four kinds has no selection here.
		/// </summary>
		[EditorFoldout("AI Ruleset Purchases", "Define what happens when purchasing AI rulesets.", ""), EditorEndFoldout(2)]
		public ShopPurchaseSelection aiRulesetPurchase = new ShopPurchaseSelection();

		/// <summary>
		/// Opens the "Combatant Change Keys" foldout. The allowComChange condition begun on
		/// changeOnlyBattle stays open through prevKey and nextKey, so the keys are only offered
		/// when changing the user is allowed.
		/// </summary>
		[EditorHelp("Allow Change", "This shop layout allows changing the combatant.\n" +
			"If disabled, the combatant is fixed to the player combatant (i.e. the leader of the player group).\n" +
			"The selected combatant will be the one who will buy/sell in the shop - if individual inventories are used, " +
			"this determines who will receive items and who's items can be sold.", ""),
			EditorFoldout("Combatant Change Keys", "Optionally allow changing the shop user (combatant) using input keys.", "")]
		public bool allowComChange = false;
		[EditorHelp("Only Battle Group", "Only the battle group is available for changing the combatant.\n" +
			"If disabled, you can browse through the whole player group.", ""),
			EditorCondition("allowComChange", true)]
		public bool changeOnlyBattle = true;
		/// <summary>
		/// Only offered while changeOnlyBattle is false, because sorting by battle order only
		/// matters when the whole player group is browsed.
		/// </summary>
		[EditorHelp("Change Battle Sorted", "Change the group (if the whole group is used) battle sorted, i.e. using the battle members " +
			"first, followed by the battle reserve and finally the remaining non-battle members.", ""),
			EditorCondition("changeOnlyBattle", false), EditorEndCondition]
		public bool changeBattleSorted = false;
		[EditorFoldout("Previous Key", "Select the key to change to the previous combatant.", ""), EditorEndFoldout]
		public AudioInputSelection prevKey = new AudioInputSelection();
		/// <summary>
		/// EditorEndFoldout(2) closes the "Next Key" and "Combatant Change Keys" foldouts, and
		/// EditorEndCondition ends the allowComChange condition opened on changeOnlyBattle.
		/// </summary>
		[EditorFoldout("Next Key", "Select the key to change to the next combatant.", ""), EditorEndFoldout(2), EditorEndCondition]
		public AudioInputSelection nextKey = new AudioInputSelection();

		[EditorHelp("Own Background", "Override the default shop background UI defined in the general settings.", ""),
			EditorFoldout("Background UI", "Optionally use custom background UIs in this shop layout, replacing " +
			"the default shop background UI.", "")]
		public bool ownBG = false;
		/// <summary>
		/// Unlike most object fields this array has no initializer. It is only used when ownBG is
		/// true, and it can hold several entries, which can be copied and reordered in the editor.
		/// </summary>
		[EditorCondition("ownBG", true),
			EditorArray("Add Background", "Adds a background UI.", "", "Remove", "Removes this background UI.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{ "Background",  "Define the background UI that will be displayed.", "" }),
			EditorAutoInit, EditorEndFoldout, EditorEndCondition]
		public UIBackgroundSettings[] background;

		/// <summary>
		/// Starts collapsed in the editor. Per its help text, the first added sorting option is the
		/// one active when the shop opens.
		/// </summary>
		[EditorFoldout("Sorting Settings", "You can change the used sorting shops in-game.\n" +
			"The first added sorting option is used when the shop is opened.", "", initialState = false), EditorEndFoldout(2)]
		public SortingOptionSettings sorting = new SortingOptionSettings();

		[EditorHelp("Show Name", "Show the name and icon of the shop.", ""),
			EditorFoldout("Name Box", "The settings of the name display.", "")]
		public bool showName = false;
		[EditorCondition("showName", true),
			EditorAutoInit, EditorEndConditionAttribute, EditorEndFoldout]
		public ShopNamePart namePart;

		[EditorHelp("Show Buy/Sell", "Show a buy/sell choice when opening the shop.", ""),
			EditorFoldout("Buy/Sell Box", "The settings of the buy/sell display.", "")]
		public bool showBuySell = false;
		/// <summary>
		/// Only relevant when no buy/sell choice is shown, because the shop is then fixed to one
		/// mode: true means sell only, false means buy only.
		/// </summary>
		[EditorHelp("Use Sell Mode", "Use the shop's sell mode (i.e. you can't buy anything).\n" +
			"If disabled, uses the buy mode (i.e. you can't sell anything).", ""),
			EditorCondition("showBuySell", false)]
		public bool useSellMode = false;
		/// <summary>
		/// This is the else branch of the showBuySell condition, so the buy/sell part is edited
		/// only when the choice box is shown and useSellMode is hidden.
		/// </summary>
		[EditorElseConditionAttribute, EditorEndCondition,
			EditorAutoInit, EditorEndFoldout]
		public ShopBuySellPart buySellPart;

		/// <summary>
		/// Only offered when typePart.typeDisplay is UIBox, because the other type displays do not
		/// place types in their own box. The default is Multi.
		/// </summary>
		[EditorHelp("Display Type>List", "Select the box display mode for item types and the item list (only used when showing types in a UI box):\n" +
			"- Same: Types and items/equipments use the same UI box.\n" +
			"- One: Only one box will be displayed at a time. Types and items/equipments use different UI boxes.\n" +
			"- Multi: Multiple boxes are displayed at the same time. Types and items/equipments use different UI boxes.\n" +
			"- Sequence: Same as 'Multi', but the items/equipments will only be displayed when a type was selected.", ""),
			EditorFoldout("Type Box", "The settings of the item type display.", ""),
			EditorCondition("typePart.typeDisplay", ShopTypeDisplay.UIBox), EditorEndCondition]
		public MenuBoxDisplay displayList = MenuBoxDisplay.Multi;
		/// <summary>
		/// Whether this box is offered depends on both displayList and typePart.typeDisplay, so
		/// changing either can show or hide it.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the type choice.", ""),
			EditorCondition("displayList", MenuBoxDisplay.Same),
			EditorCondition("typePart.typeDisplay", ShopTypeDisplay.Merged),
			EditorCondition("typePart.typeDisplay", ShopTypeDisplay.Tabs),
			EditorElseConditionAttribute, EditorEndCondition]
		public UIBoxLayoutSelection typeBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Ends the condition block opened for typeBox and closes the "Type Box" foldout.
		/// </summary>
		[EditorAutoInit, EditorEndCondition, EditorEndFoldout]
		public ShopTypePart typePart;

		[EditorFoldout("List Box", "The settings of the item list display.", ""),
			EditorEndFoldout]
		public ShopListPart listPart = new ShopListPart();

		[EditorFoldout("Buy Quantity Details", "Optionally use a quantity selection to display details of a selected item when buying from the shop.\n" +
			"The quantity selection will be opened when selecting (not accepting) an item.\n" +
			"Accepting the item will focus on the quantity selection, allowing to select the quantity and buy the item.", ""),
			EditorEndFoldout]
		public ShopQuantityDetails buyQuantityDetails = new ShopQuantityDetails();

		[EditorFoldout("Sell Quantity Details", "Optionally use a quantity selection to display details of a selected item when selling to the shop.\n" +
			"The quantity selection will be opened when selecting (not accepting) an item.\n" +
			"Accepting the item will focus on the quantity selection, allowing to select the quantity and buy the item.", ""),
			EditorEndFoldout]
		public ShopQuantityDetails sellQuantityDetails = new ShopQuantityDetails();

		[EditorFoldout("Buy Shopping Cart", "Optionally use a shopping cart when buying from the shop.\n" +
			"Instead of buying items directly, they'll be added to a shopping cart.\n" +
			"Items are added to the cart by accepting them in the list box (also taking quantity selection and confirmation dialogues into account).\n" +
			"Confirming buying in the cart will buy all items added to the cart.", ""),
			EditorEndFoldout]
		public ShoppingCart buyShoppingCart = new ShoppingCart();

		[EditorFoldout("Sell Shopping Cart", "Optionally use a shopping cart when selling to the shop.\n" +
			"Instead of selling items directly, they'll be added to a shopping cart.\n" +
			"Items are added to the cart by accepting them in the list box (also taking quantity selection and confirmation dialogues into account).\n" +
			"Confirming selling in the cart will sell all items added to the cart.", ""),
			EditorEndFoldout]
		public ShoppingCart sellShoppingCart = new ShoppingCart();

		[EditorHelp("Show Description", "Show the description of a selected choice.", ""),
			EditorFoldout("Description Box", "The settings of the description display.", "")]
		public bool showDesc = false;
		[EditorCondition("showDesc", true),
			EditorAutoInit, EditorEndConditionAttribute, EditorEndFoldout]
		public ShopDescriptionPart descPart;

		[EditorHelp("Show Info", "Show general information.", ""),
			EditorFoldout("Info Box", "The settings of the general information display (e.g. currency).", "")]
		public bool showInfo = false;
		/// <summary>
		/// Only offered while showInfo is true; the condition stays open until infoPart closes it.
		/// </summary>
		[EditorHelp("Show OK Button", "Show the 'Ok' button of the UI box.\n" +
			"When using 'Accept Next Page', this will toggle to the next info page.", ""),
			EditorCondition("showInfo", true)]
		public bool infoShowOkButton = false;
		[EditorAutoInit, EditorEndConditionAttribute, EditorEndFoldout]
		public InformationDisplay infoPart;

		[EditorHelp("Show User Info", "Show information about the user combatant or the whole player group.", ""),
			EditorFoldout("User Info Box", "Optionally display information about the shop user combatant or player group.", "")]
		public bool showComInfo = false;
		/// <summary>
		/// Offered only while showComInfo is true; the condition covers comInfoPart too.
		/// </summary>
		[EditorCondition("showComInfo", true), EditorHelp("Show OK Button", "Show the 'Ok' button of the UI box.\n" +
			"When using 'Accept Next Page', this will toggle to the next combatant page.", "")]
		public bool comInfoShowOkButton = false;
		[EditorEndFoldout, EditorEndCondition,
			EditorAutoInit]
		public CombatantInformationDisplay comInfoPart;

		[EditorHelp("Show Info", "Show detailed information about a combatant available to be bought.", ""),
			EditorFoldout("Buy Combatant Info", "Optionally display detailed information about a combatant available to be bought.", "")]
		public bool showBuyCombatantInfo = false;
		[EditorEndFoldout, EditorEndCondition,
			EditorCondition("showBuyCombatantInfo", true),
			EditorAutoInit]
		public ShopBuyCombatantInfo buyCombatantInfo;

		[EditorHelp("Show Buy Question", "Show a question dialogue before buying something.\n" +
			"The question dialogue will be displayed after the quantity selection.", ""),
			EditorFoldout("Buy Question", "Optionally display a question dialogue to confirm buying an item.", "")]
		public bool showBuyQuestion = false;
		[EditorEndFoldout, EditorEndCondition,
			EditorCondition("showBuyQuestion", true),
			EditorAutoInit]
		public QuantityQuestionControl buyQuestion;

		[EditorHelp("Show Sell Question", "Show a question dialogue before selling something.\n" +
			"The question dialogue will be displayed after the quantity selection.", ""),
			EditorFoldout("Sell Question", "Optionally display a question dialogue to confirm selling an item.", "")]
		public bool showSellQuestion = false;
		[EditorEndFoldout, EditorEndCondition,
			EditorCondition("showSellQuestion", true),
			EditorAutoInit]
		public QuantityQuestionControl sellQuestion;
		#endregion

		/// <summary>
		/// Keeps every field default, including an empty name.
		/// </summary>
		public ShopLayout() : base(){
		}
		/// <summary>
		/// The name is both passed to the base and stored in this class's own name field, which
		/// EditorName reads and writes.
		/// </summary>
		public ShopLayout(string name) : base(name){
			this.name = name;
		}

		// overrides BaseIndexData
		public override void SetData(DataObject data){
			// Base loading runs first, so the check below can override what it set.
			base.SetData(data);

			// The "display" key is read separately into displayList. When no int is stored under
			// that key, displayList keeps the value it had after base.SetData (Multi by default).
			if (data.Contains<int>("display")){
				data.Get("display", ref this.displayList);
			}
		}

		#region IEditorListEntry
		/// <summary>
		/// Returns or sets the name of this entry in the editor.
		/// </summary>
		public override string EditorName{
			// EditorName and name share one backing value, so renaming the entry in the editor
			// list renames the layout.
			get{
				return this.name;
			}
			set{
				this.name = value;
			}
		}
		#endregion

		/// <summary>
		/// Returns the purchase selection of a shortcut.
		/// </summary>
		/// <param name="shortcut">Purchase shortcut</param>
		/// <returns>Selection</returns>
		public virtual ShopPurchaseSelection GetPurchaseSelection(ShopWrapperShortcut shortcut){
			// A null shortcut falls through to null, and so does one that is none of the four
			// kinds. Callers must be ready for a null result.
			if (shortcut != null){
				// The checks run in order and the first true flag wins. For example, an equipment
				// shortcut fails IsItem, passes IsEquipment and gets equipPurchase.
				if (shortcut.IsItem){
					return this.itemPurchase;
				}
				else if (shortcut.IsEquipment){
					return this.equipPurchase;
				}
				else if (shortcut.IsAIBehaviour){
					return this.aiBehaviourPurchase;
				}
				else if (shortcut.IsAIRuleset){
					return this.aiRulesetPurchase;
				}
			}
			return null;
		}
	}
}
