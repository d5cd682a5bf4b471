using UnityEngine;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings to display a loot gain related to a shortcut.
	/// </summary>
	public class ShortcutLootDisplaySettings : BaseData
	{
		/// <summary>
		/// UI box selection.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display each individual loot item.", "")]
		public Makinom.UIBoxSelection box = new Makinom.UIBoxSelection();

		/// <summary>
		/// Shows the tooltip.
		/// </summary>
		[EditorHelp("Show Tooltip", "Show a tooltip when the cursor is over a loot's UI box.", "")]
		public bool showTooltip = false;

		/// <summary>
		/// If true, counts the quantity to its value.
		/// </summary>
		[EditorHelp("Count to Quantity", "Count to the loot's quantity over time.\nCounting starts at 1.", "")]
		[EditorSeparator()]
		public bool countToQuantity = false;

		/// <summary>
		/// The interpolation used for the quantity counting.
		/// </summary>
		[EditorIndent()] [EditorCondition("countToQuantity", true)] [EditorAutoInit()]
		public Makinom.Interpolation quantityInterpolation;

		/// <summary>
		/// The quantity count time.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds used for counting.", "")]
		[EditorIndent()] [EditorEndCondition()]
		public float quantityTime = 1;

		/// <summary>
		/// If true, uses the title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator()]
		public bool useTitle = false;

		/// <summary>
		/// The title settings.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout()] [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" + 
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" + 
			"\n<quantity> = quantity")]
		[EditorCondition("useTitle", true)] [EditorEndCondition(), EditorAutoInit()] [EditorLanguageExport("Title")]
		public Makinom.UI.Content title;

		/// <summary>
		/// The content.
		/// </summary>
		[EditorHelp("Loot Content", "The content that will be displayed.", "")]
		[EditorFoldout("Loot Content", "The content that will be displayed.", "")]
		[EditorEndFoldout()] [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" + 
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" + 
			"\n<quantity> = quantity")]
		public Makinom.UI.ContentWithHUD content = new Makinom.UI.ContentWithHUD();

		/// <summary>
		/// Gets the title content.
		/// </summary>
		/// <returns>The title content.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual Makinom.UI.UIContent GetTitle(IShortcut shortcut)
		{
			if (this.useTitle)
			{
				// The title content is only created when useTitle is on, so this returns null
				// otherwise.
				VeldaRia.Makinom.UI.UIContent text = this.title.GetContent();
				text.ReplaceContent(shortcut);

				// <quantity> is replaced after the shortcut's own placeholders, from its current,
				// possibly counted, quantity.
				text.Replace("<quantity>", shortcut.QuantityFormatted);

				return text;
			}

			return null;
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual Makinom.UI.UIContent GetContent(IShortcut shortcut)
		{
			VeldaRia.Makinom.UI.UIContent text = this.content.GetContent(shortcut);
			text.ReplaceContent(shortcut);

			text.Replace("<quantity>", shortcut.QuantityFormatted);

			return text;
		}

		/// <summary>
		/// Sets the UI box content.
		/// </summary>
		/// <param name="box">UI box.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual void SetContent(Makinom.UI.IUIBox box, IShortcut shortcut)
		{
			if (this.showTooltip)
			{
				// The tooltip's drag data is built for the leader of the active group.
				box.Tooltip = shortcut.GetDrag(ORK.Game.ActiveGroup.Leader);
			}

			box.SetContent(this.GetTitle(shortcut), this.GetContent(shortcut));
		}

		/// <summary>
		/// Gets the quantity ticker.
		/// </summary>
		/// <returns>The quantity ticker.</returns>
		/// <param name="box">UI box.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual QuantityTicker GetTicker(Makinom.UI.IUIBox box, IShortcut shortcut)
		{
			// This returns null when counting is off. Unlike Create it does not check for a zero
			// quantity, and the ticker constructor resets the shortcut's quantity to 1 right away.
			if (this.countToQuantity)
			{
				return new QuantityTicker(new Makinom.FadeFloat(VeldaRia.Makinom.FadeType.Linear, this.quantityTime, 
					this.quantityInterpolation, Makinom.Maki.Game.Paused),
					this, box, shortcut);
			}

			return null;
		}

		/// <summary>
		/// Creates a new UI box and sets the box's content.
		/// </summary>
		/// <returns>The createde UI box.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="quantityTicker">Quantity ticker.</param>
		public virtual Makinom.UI.IUIBox Create(IShortcut shortcut, 
			Dictionary<Makinom.UI.IUIBox, QuantityTicker> quantityTicker)
		{
			Makinom.UI.IUIBox box = this.box.Create();
			this.SetContent(box, shortcut);

			// Counting starts only for a positive quantity, so 0 is shown as it is and never
			// counted up. Each box can hold only one ticker, since Dictionary.Add throws on a
			// duplicate box.
			if (this.countToQuantity && shortcut.Quantity > 0)
			{
				quantityTicker.Add(box, new QuantityTicker(new Makinom.FadeFloat(VeldaRia.Makinom.FadeType.Linear, this.quantityTime, 
					this.quantityInterpolation, Makinom.Maki.Game.Paused), this, box, shortcut));
			}

			return box;
		}

		//================================================================================
		/// <summary>
		/// Displays a quantity counting.
		/// </summary>
		public class QuantityTicker
		{
			private Makinom.FadeFloat fader;
			private ShortcutLootDisplaySettings lootSettings;

			/// <summary>
			/// The fader writes into this value. It starts at 1 to match the quantity shown first.
			/// </summary>
			private float quantity = 1;

			private Makinom.UI.IUIBox box;
			private IShortcut shortcut;

			/// <summary>
			/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.ShortcutLootDisplaySettings+QuantityTicker"/> class.
			/// </summary>
			/// <param name="fader">Fader.</param>
			/// <param name="lootSettings">Loot settings.</param>
			/// <param name="box">Box.</param>
			/// <param name="shortcut">Shortcut.</param>
			public QuantityTicker(Makinom.FadeFloat fader, ShortcutLootDisplaySettings lootSettings,
				Makinom.UI.IUIBox box, IShortcut shortcut)
			{
				this.fader = fader;
				this.lootSettings = lootSettings;
				this.box = box;
				this.shortcut = shortcut;

				// The order matters: the target is read before the shortcut's quantity is
				// overwritten with the starting value 1.
				this.fader.Start(1, this.shortcut.Quantity);
				this.shortcut.Quantity = 1;
			}

			/// <summary>
			/// Tick the instance.
			/// </summary>
			public bool Tick()
			{
				if (this.fader != null && this.fader.IsFading && box.IsOpen)
				{
					// The fader runs on game delta time, so counting follows the game's time
					// scale.
					this.fader.Tick(ref this.quantity, Makinom.Maki.Game.DeltaTime);
					// The value is truncated, so 1.9 still shows 1. The shown number only updates
					// when the whole part changes, e.g. 5 over 1 s shows 1, 2, 3, 4, 5.
					int value = (int)quantity;

					if (value != this.shortcut.Quantity)
					{
						this.shortcut.Quantity = value;
						this.lootSettings.SetContent(this.box, this.shortcut);
					}

					// This returns true once, on the tick the fade ends, so the caller can drop
					// the ticker.
					if (this.fader.IsFading == false)
					{
						return true;
					}
				}

				// This also returns false while the box is closed. The count then pauses instead
				// of finishing.
				return false;
			}
		}
	}
}
