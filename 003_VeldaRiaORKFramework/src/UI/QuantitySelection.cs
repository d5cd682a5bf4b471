/*
 * Describes one quantity selection dialogue: its box, title and message content, the ok and cancel
 * buttons, and how horizontal and vertical input step the quantity. It loads from serialized data,
 * can carry an older message entry over into messageHUD, and exposes its name to the editor. Show
 * builds a runtime control from these settings for a given quantity request. That is how
 * QuantityDefault.Call opens it through the stored asset.
 */
using UnityEngine;
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quantity selection settings.
	/// </summary>
	public class QuantitySelection : BaseIndexData
	{
		#region editorfields
		#region settings
		// title
		[EditorFoldout("Title Content", "The title content of the box.", ""), EditorEndFoldout,
		EditorHelp("Title Content", "The title content of the box.", ""),
		EditorLabel("Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Currency:\n<currencyname> = name, <currencyshortname> = short name, <currencydescription> = description, <currencyicon> = icon, <currencycustomcontent=KEY> = custom content 'KEY'\n<currencytypename> = type name, <currencytypeshortname> = type short name, <currencytypedescription> = type description, <currencytypeicon> = type icon, <currencytypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Quantity/Price:\n<currencyinventory> = currency in inventory\n" +
			"<quantityinventory> = quantity in inventory, <quantityinventorysub> = quantity in inventory - quantity, <quantityinventoryadd> = quantity in inventory + quantity\n" +
			"<quantity> = quantity, <quantitymax> = maximum quantity\n" +
			"<price> = price, <pricetotal> = total price (quantity * price)"),
		EditorEndCondition,
		EditorAutoInit, EditorLanguageExport("Title")]
		public Content title;
		
		// name
		[EditorFoldout("Base Settings", "Set the name and base settings of this quantity selection.", ""),
		EditorHelp("Name", "The name of this quantity selection.", ""), EditorWidth(true)]
		public string name = "";

		// select box
		[EditorHelp("UI Box", "Select the UI box used to display the quantity selection.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		
		// block focus
		[EditorHelp("Block Focus", "Block the focus while displaying this quantity selection.\n" +
			"No other UI box can be selected/clicked while the focus is blocked.", "")]
		[EditorSeparator, EditorEndFoldout]
		public bool blockFocus = true;
		
		// show ok button
		[EditorFoldout("Content Settings", "Set the content of this quantity selection.", ""),
		EditorHelp("Show Ok Button", "Show the ok button of the UI box.")]
		public bool showOkButton = true;
		
		// show cancel button
		[EditorHelp("Show Cancel Button", "Show the cancel button of the UI box.")]
		public bool showCancelButton = true;

		// show name box
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		
		// use content icon
		[EditorHelp("Use Content Icon", "Use the icon of the displayed content as the title's icon instead of a defined icon."),
		EditorIndent, EditorCondition("useTitle", true)]
		public bool titleUseContentIcon = false;

		// use content icon
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", ""),
		EditorHelp("Use Content Icon", "Use the icon of the displayed content as the message's icon instead of a defined icon.")]
		public bool useContentIcon = false;
		
		// message
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout(2),
		EditorLabel("Content:\n" +
		            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
		            "Currency:\n<currencyname> = name, <currencyshortname> = short name, <currencydescription> = description, <currencyicon> = icon, <currencycustomcontent=KEY> = custom content 'KEY'\n<currencytypename> = type name, <currencytypeshortname> = type short name, <currencytypedescription> = type description, <currencytypeicon> = type icon, <currencytypecustomcontent=KEY> = type custom content 'KEY'\n" +
		            "Quantity/Price:\n<currencyinventory> = currency in inventory\n" +
		            "<quantityinventory> = quantity in inventory, <quantityinventorysub> = quantity in inventory - quantity, <quantityinventoryadd> = quantity in inventory + quantity\n" +
		            "<quantity> = quantity, <quantitymax> = maximum quantity\n" +
		            "<price> = price, <pricetotal> = total price (quantity * price)")]
		public ContentWithUIKeyHUD messageHUD = new ContentWithUIKeyHUD();
		
		// hide input for max one quantity
		[EditorFoldout("Quantity Changes", "Define how quantity can be changed.\nChanging quantity uses integer value inputs."),
		EditorHelp("Hide For Max Quantity 1", "Hide the quantity change input if only a maximum quantity of 1 can be selected.")]
		public bool hideInputForMaxQuantityOne = false;
		
		// quantity change
		[EditorHelp("Use Horizontal Change", "Change the quantity via horizontal input of the used UI box."), EditorSeparator]
		public bool useHorizontalChange = true;
		
		// loop
		[EditorHelp("Loop Horizontal", "Loop horizontal quantity changes."),
		EditorCondition("useHorizontalChange", true)]
		public bool loopHorizontal = false;
		
		// horizontal change
		[EditorHelp("Horizontal Change", "The value that will be added/subtracted from the field per input.", ""), EditorEndCondition]
		public FloatValue<GameObjectSelection> horizontalChange = new FloatValue<GameObjectSelection>(1);
	
		// vertical change
		[EditorHelp("Use Vertical Change", "Change the quantity via vertical input of the used UI box."), EditorSeparator]
		public bool useVerticalChange = false;
		
		// loop
		[EditorHelp("Loop Vertical", "Loop vertical quantity changes."),
		EditorCondition("useVerticalChange", true)]
		public bool loopVertical = false;
		
		// vertical change
		[EditorHelp("Vertial Change", "The value that will be added/subtracted from the field per input.", ""), EditorEndCondition]
		public FloatValue<GameObjectSelection> verticalChange = new FloatValue<GameObjectSelection>(10f);
		
		// custom input
		[EditorSeparator]
		public UICustomInputSettings customInput = new UICustomInputSettings();

		/// <summary>
		/// Text shown in the quantity input field. By default it uses "&lt;value&gt;/&lt;max&gt;",
		/// so a current quantity of 3 with a maximum of 10 reads "3/10".
		/// </summary>
		[EditorFoldout("Input Content", "Define the content that will be displayed in the quantity input field, e.g. quantity values."),
		EditorEndFoldout(2), EditorLabel("<value> = current quantity, <min> = minimum quantity (usually 0), <max> = maximum quantity"),
		EditorLanguageExport("InputOption")]
		public Content quantityContent = new Content("Quantity", "value", "<value>/<max>");
		#endregion
		#endregion
		
		#region constructors
		/// <summary>
		/// Initializes a new instance of the QuantitySelection class.
		/// </summary>
		public QuantitySelection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the QuantitySelection class with a name.
		/// </summary>
		public QuantitySelection(string name) : base(name)
		{
			// Keeps the name field in step with the name passed to the base, so EditorName shows
			// the same value.
			this.name = name;
		}
		#endregion
		
		#region methods
		#region standardmethods
		/// <summary>
		/// Loads the settings from serialized data, then upgrades any stored message.
		/// </summary>
		public override void SetData(DataObject data)
		{
			// Fields are loaded first, so the upgrade below is the last write to messageHUD in
			// this method.
			base.SetData(data);
			// upgrade message hud
			if(data.Contains<DataObject>("message"))
			{
				// If the data holds a nested data object under "message", its content is converted
				// into messageHUD. No field declared here uses that key.
				messageHUD.UpgradeFromContent(data.GetFile("message"));
			}
		}
		#endregion
		#region editormethods
		/// <summary>
		/// Reads and writes the same name field as the named constructor, so renaming in the editor
		/// changes the stored name.
		/// </summary>
		public override string EditorName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		#endregion
		#region libmethods
		/// <summary>
		/// Each call creates a new control bound to these settings and the given data. Nothing is
		/// cached, so repeated calls give separate controls.
		/// </summary>
		public virtual QuantitySelectionControl Show(QuantityData data)
		{
			return new QuantitySelectionControl(this, data);
		}
		#endregion
		#endregion
	}
}
