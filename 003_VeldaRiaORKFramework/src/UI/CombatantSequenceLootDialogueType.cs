/*
 * Holds the settings for a loot dialogue part that shows one UI box for each combatant's gains
 * text, and a nested instance that collects and shows those entries. CreateInstance returns a
 * CombatantInstance tied to these settings. If the caller has no gains text yet, it also hands
 * this type's gainsText back through the ref parameter. The instance keeps only tuples tagged
 * BattleGainsTextType.Combatant, and Create turns the queued entries into opened boxes. The
 * background is shared through a ref parameter, so the first Create call that has content opens it
 * and later calls reuse it.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Combatant", "Displays an individual combatant's spoils of a battle.\nOnly one 'Combatant' information type can be used.")]
	public class CombatantSequenceLootDialogueType : BaseSequenceLootDialogueType
	{
		public SequenceLootDialogueDisplay display = new SequenceLootDialogueDisplay();

		[EditorHelp("Show Ok Button", "Show the 'Ok' button of the UI box." +
			"\nThe 'Ok' button can be used to accept/progress the loot dialogue and go through " +
			"pages in the individual UI boxes.", "")]
		[EditorSeparator]
		public bool showOkButton = false;

		[EditorHelp("Ok Closes All", "The 'Ok' button closes all open UI boxes instead of only the clicked UI box.", "")]
		[EditorIndent]
		[EditorCondition(new string[] { "showOkButton", "display.ShowMultiple" },
			new object[] { true, true })]
		[EditorEndCondition]
		public bool okClosesAll = false;

		[EditorSeparator]
		public CombatantGainsText gainsText = new CombatantGainsText();

		[EditorArray("Add UI Background",
			"Adds a UI background.", "",
			"Remove", "Removes this UI background.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]
			{ "UI Background", "Select the background and UI layer it'll be displayed on.",
			"" })]
		public UIBackgroundSettings[] background = new UIBackgroundSettings[0];


		public CombatantSequenceLootDialogueType()
		{

		}


		public override string ToString()
		{
			return "Combatant";
		}

		/// <summary>
		/// A gains text the caller already holds is kept, and gainsText is written into the ref
		/// only when it is null.
		/// </summary>
		public override SequenceLootDialogueType.Instance CreateInstance(ref CombatantGainsText combatantGains)
		{
			if (combatantGains == null)
			{
				combatantGains = this.gainsText;
			}
			return new CombatantInstance(this);
		}


		public class CombatantInstance : SequenceLootDialogueType.Instance
		{
			protected CombatantSequenceLootDialogueType settings;

			/// <summary>
			/// Pending entries, each holding a tag, a combatant and a description. Create removes
			/// each entry as its box is opened.
			/// </summary>
			protected List<Tuple<BattleGainsTextType, Combatant, UIContent>> contentList =
				new List<Tuple<BattleGainsTextType, Combatant, UIContent>>();


			public CombatantInstance(CombatantSequenceLootDialogueType settings)
			{
				this.settings = settings;
			}

			public override bool ShowOk
			{
				get
				{
					return this.settings.showOkButton;
				}
			}

			public override bool OkClosesAll
			{
				get
				{
					return this.settings.okClosesAll;
				}
			}

			/// <summary>
			/// Returns true only when the entry is a matching tuple tagged Combatant. Any other
			/// object or tag is rejected with false and is not stored.
			/// </summary>
			public override bool AddContent(object content)
			{
				if (content is Tuple<BattleGainsTextType, Combatant, UIContent>)
				{
					Tuple<BattleGainsTextType, Combatant, UIContent> tuple =
						(Tuple<BattleGainsTextType, Combatant, UIContent>)content;
					if (BattleGainsTextType.Combatant == tuple.Item1)
					{
						this.contentList.Add(tuple);
						return true;
					}
				}
				return false;
			}

			public override bool HasContent
			{
				get
				{
					// Both parts must hold: with no box asset selected, queued entries never count
					// as content.
					return this.settings.gainsText.box.box.box.StoredAsset != null &&
						this.contentList.Count > 0;
				}
			}

			public override void Create(IUIBoxControl control, ref float delay,
				List<IUIBox> boxes, ref UIBackgroundSettings.Instances background,
				Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker> quantityTicker)
			{
				// With an empty queue nothing happens, and no background is opened.
				if (this.contentList.Count > 0)
				{
					if (null == background)
					{
						background = new UIBackgroundSettings.Instances(this.settings.background);
						background.Open();
					}
					if (this.settings.display.ShowMultiple)
					{
						// opened counts boxes opened in this call, while i is stepped back after each
						// removal so it stays at zero.
						int opened = 0;
						UIBaseLayout screen = this.settings.display.layout.GetScreen();
						// Each pass opens at most one box per queued entry. For example, with the
						// type Defined, a displayCount of 2 and three entries queued, two boxes
						// open and one entry stays queued.
						for (int i = 0; i < this.contentList.Count; i++)
						{
							opened++;
							UIContent header;
							UIContent description = null;
							IPortrait portrait;
							var box = this.settings.gainsText.box.box.Create();
							this.settings.gainsText.box.GetDialogueContent(
								this.contentList[i].Item2, out header, out portrait);
							description = this.contentList[i].Item3;
							if (this.settings.gainsText.box.showTooltip)
							{
								box.Tooltip = this.contentList[i].Item2;
							}
							box.Control = control;
							box.IsFocusable = false;
							box.SetContent(header, description);
							if (null != portrait)
							{
								box.SetPortrait(new UIPortrait(portrait));
							}
							box.Layout = screen;
							// Delay is passed by ref, so the stagger carries on across calls. With
							// delay 0 and timeBetween 0.5, three boxes open at 0, 0.5 and 1.0, and
							// delay ends at 1.5.
							box.Open(delay);
							if (this.settings.display.timeBetween > 0)
							{
								delay += this.settings.display.timeBetween;
							}
							boxes.Add(box);
							this.contentList.RemoveAt(i--);
							// The All type never breaks here, so it empties the whole queue in one
							// call.
							if (SequenceLootDialogueDisplayType.Defined ==
								this.settings.display.type && opened >= this.settings.display.displayCount)
							{
								break;
							}
						}
					}
					else
					{
						// In One mode a call shows only the oldest entry. It opens at once, with
						// no screen layout and no delay.
						var content = this.contentList[0];
						this.contentList.RemoveAt(0);
						UIContent header;
						UIContent description = null;
						IPortrait portrait;
						var box = this.settings.gainsText.box.box.Create();
						this.settings.gainsText.box.GetDialogueContent(
							content.Item2, out header, out portrait);
						description = content.Item3;
						if (this.settings.gainsText.box.showTooltip)
						{
							box.Tooltip = content.Item2;
						}
						box.Control = control;
						box.IsFocusable = false;
						box.SetContent(header, description);
						if (null != portrait)
						{
							box.SetPortrait(new UIPortrait(portrait));
						}
						box.Open();
						boxes.Add(box);
					}
				}
			}
		}
	}
}
