/*
 * Holds the settings for a loot dialogue part that shows level-up information, one UI box per
 * combatant, and a nested instance that queues and shows it. CreateInstance ignores the gains text
 * ref and returns a LevelUpInstance bound to these settings. The instance accepts only tuples
 * tagged BattleGainsTextType.LevelUp. The levelUpNotification box settings supply the box asset,
 * the header, the portrait and the tooltip choice. Create takes entries off the queue, and opens a
 * shared background the first time it runs with content.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Level Up", "Displays an individual combatant's level up information." +
		"\nNot used if a 'Combatant' information type is added that uses 'Combine Level Ups'.")]
	public class LevelUpSequenceLootDialogueType : BaseSequenceLootDialogueType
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

		[EditorFoldout("Dialogue Settings",
			"Define the used UI box and other settings of the level up dialogue.", "")]
		[EditorEndFoldout]
		public CombatantBoxSettings levelUpNotification = new CombatantBoxSettings();

		[EditorArray("Add UI Background",
			"Adds a UI background.", "",
			"Remove", "Removes this UI background.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]
			{ "UI Background", "Select the background and UI layer it'll be displayed on.",
			"" })]
		public UIBackgroundSettings[] background = new UIBackgroundSettings[0];


		public LevelUpSequenceLootDialogueType()
		{

		}


		public override string ToString()
		{
			return "Level Up";
		}

		/// <summary>
		/// The combatantGains ref is never read or changed here.
		/// </summary>
		public override SequenceLootDialogueType.Instance CreateInstance(ref CombatantGainsText combatantGains)
		{
			return new LevelUpInstance(this);
		}


		public class LevelUpInstance : SequenceLootDialogueType.Instance
		{
			protected LevelUpSequenceLootDialogueType settings;

			/// <summary>
			/// Queue of tuples holding a tag, a combatant and a description. Each entry is removed
			/// as soon as its box is created.
			/// </summary>
			protected List<Tuple<BattleGainsTextType, Combatant, UIContent>> contentList =
				new List<Tuple<BattleGainsTextType, Combatant, UIContent>>();



			public LevelUpInstance(LevelUpSequenceLootDialogueType settings)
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
			/// Only tuples tagged LevelUp are stored and return true. Anything else returns false
			/// and leaves the queue as it was.
			/// </summary>
			public override bool AddContent(object content)
			{
				if (content is Tuple<BattleGainsTextType, Combatant, UIContent>)
				{
					Tuple<BattleGainsTextType, Combatant, UIContent> tuple =
						(Tuple<BattleGainsTextType, Combatant, UIContent>)content;
					if (BattleGainsTextType.LevelUp == tuple.Item1)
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
					// False when no box asset is selected, even if entries are queued.
					return this.settings.levelUpNotification.box.box.StoredAsset != null &&
						this.contentList.Count > 0;
				}
			}

			public override void Create(IUIBoxControl control, ref float delay,
				List<IUIBox> boxes, ref UIBackgroundSettings.Instances background,
				Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker> quantityTicker)
			{
				if (this.contentList.Count > 0)
				{
					// The background comes in by ref, so it is created and opened only when no
					// earlier part of the dialogue has done so.
					if (null == background)
					{
						background = new UIBackgroundSettings.Instances(this.settings.background);
						background.Open();
					}
					if (this.settings.display.ShowMultiple)
					{
						// i counts the boxes opened in this call. i2 is stepped back after each
						// RemoveAt, so every pass reads index 0.
						int i = 0;
						UIBaseLayout screen = this.settings.display.layout.GetScreen();
						for (int i2 = 0; i2 < this.contentList.Count; i2++)
						{
							i++;
							UIContent header;
							UIContent description = null;
							IPortrait portrait;
							var box = this.settings.levelUpNotification.box.Create();
							this.settings.levelUpNotification.GetDialogueContent(
								this.contentList[i2].Item2, out header, out portrait);
							description = this.contentList[i2].Item3;
							if (this.settings.levelUpNotification.showTooltip)
							{
								box.Tooltip = this.contentList[i2].Item2;
							}
							box.Control = control;
							box.IsFocusable = false;
							box.SetContent(header, description);
							if (null != portrait)
							{
								box.SetPortrait(new UIPortrait(portrait));
							}
							box.Layout = screen;
							// Each box opens after the running delay. When timeBetween is
							// positive, the delay grows by that amount per box, and the caller
							// sees the larger value.
							box.Open(delay);
							if (this.settings.display.timeBetween > 0)
							{
								delay += this.settings.display.timeBetween;
							}
							boxes.Add(box);
							this.contentList.RemoveAt(i2--);
							// With the type Defined, the loop stops once displayCount boxes have
							// opened and the rest stay queued. For example, a displayCount of 1
							// opens one box per call.
							if (SequenceLootDialogueDisplayType.Defined ==
								this.settings.display.type && i >= this.settings.display.displayCount)
							{
								break;
							}
						}
					}
					else
					{
						// In One mode only the first queued entry is shown. It gets no layout and
						// no delay.
						var content = this.contentList[0];
						this.contentList.RemoveAt(0);
						UIContent header;
						UIContent description = null;
						IPortrait portrait;
						var box = this.settings.levelUpNotification.box.Create();
						this.settings.levelUpNotification.GetDialogueContent(
							content.Item2, out header, out portrait);
						description = content.Item3;
						if (this.settings.levelUpNotification.showTooltip)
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
