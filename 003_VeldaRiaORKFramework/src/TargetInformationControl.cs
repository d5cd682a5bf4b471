using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings for showing target information.
	/// </summary>
	public class TargetInformationControl : BaseData, IUIBoxControl
	{
		#region variables
		#region user

		/// <summary>
		/// The check when to display the user's target information.
		/// </summary>
		[EditorTitleLabel("Display In")]
		public BattleSystemCheck battleSystemCheck = new BattleSystemCheck();
		
		/// <summary>
		/// Show changes that will happen to the user of an ability/item.
		/// </summary>
		[EditorHelp("Show User Changes", "Display changes that will happen to the user of an ability/item.", "")]
		[EditorFoldout("User Changes", "Optionally display changes that will happen to the user of abilities/items.", "")]
		public bool showUserChanges = false;
		/// <summary>
		/// The UI box that is used to display the target information of the user.
		/// - showUserChanges is enabled.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box that will be used to display the user changes.", "")]
		[EditorCondition("showUserChanges", true)]
		public UIBoxLayoutSelection userBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Show only when maouse is over the user.
		/// - showUserChanges is enabled.
		/// </summary>
		[EditorHelp("Cursor Over", "The user changes are only displayed when hovering the cursor over the user's game object.", "")]
		public bool userCursorOver = false;
		/// <summary>
		/// Only actually check when the cursor was moved.
		/// - userCursorOver is enabled.
		/// </summary>
		[EditorHelp("Cursor Move Only", "Only check for displaying the user changes when the cursor has actually been moved.", "")]
		[EditorCondition("userCursorOver", true)]
		[EditorEndCondition()]
		public bool userCursorMoveOnly = false;
		/// <summary>
		/// Spawn at the user's position.
		/// - showUserChanges is enabled.
		/// </summary>
		[EditorHelp("At User Position", "Display the user information at the position of the user's game object.", "")]
		public bool atUserObject = false;
		/// <summary>
		/// The child object to use when spawning at the user's position.
		/// - atUserObject is enabled.
		/// </summary>
		[EditorHelp("Child Object", "Use a child object of the user to position the information.", "")]
		[EditorCondition("atUserObject", true)]
		public ChildObjectSettings userChildObject = new ChildObjectSettings();
		[EditorHelp("Offset", "Offset added to the object's position.", "")]
		[EditorEndCondition()]
		public Vector2 userPositionOffset = Vector2.zero;

		/// <summary>
		/// Use an own target information layout.
		/// - showUserChanges is enabled.
		/// </summary>
		[EditorHelp("Own User Layout", "Override the default target information layout and use a custom layout for the user of the ability/item.", "")]
		[EditorSeparator()]
		public bool ownUserLayout = false;
		/// <summary>
		/// The target information layout.
		/// - showUserChanges is enabled.
		/// - ownUserLayout is enabled.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownUserLayout", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public TargetInformationLayout userLayout;
		#endregion

		#region targets

		/// <summary>
		/// Show changes that will happen to the targets of an ability/item.
		/// </summary>
		[EditorHelp("Show Target Changes", "Display changes that will happen to the targets of an ability/item.", "")]
		[EditorFoldout("Target Changes", "Optionally display changes that will happen to the targets of abilities/items.", "")]
		public bool showTargetChanges = false;
		/// <summary>
		/// The UI box that is used to display the target information of the targets.
		/// - showTargetChanges is enabled.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box that will be used to display the target changes.", "")]
		[EditorCondition("showTargetChanges", true)]
		public UIBoxLayoutSelection targetBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Display the target's status information based on the bestiary.
		/// - showTargetChanges is enabled.
		/// </summary>
		[EditorHelp("Use Bestiary Information", "Display the target's status information based on the bestiary.\n" +
			"If disabled, the full status information of the combatant will be displayed, regardless of what the player learned in the bestiary.", "")]
		public bool targetBestiaryInformation = false;
		/// <summary>
		/// If only one box is used to show all target changes.
		/// - showTargetChanges is enabled.
		/// </summary>
		[EditorHelp("Use One Box", "All targets will be displayed in one UI box, using a separation text between each target.\n" +
			"If disabled, all targets will be displayed in their own UI box.", "")]
		public bool targetUseOneBox = false;
		/// <summary>
		/// Show only when maouse is over the target.
		/// - showTargetChanges is enabled.
		/// </summary>
		[EditorHelp("Cursor Over", "The target changes are only displayed when hovering the cursor over the target's game object.", "")]
		[EditorCondition("targetUseOneBox", false)]
		[EditorDefaultValue(false)]
		public bool targetCursorOver = false;
		/// <summary>
		/// Only actually check when the cursor was moved.
		/// - targetCursorOver is enabled.
		/// </summary>
		[EditorHelp("Cursor Move Only", "Only check for displaying the target changes when the cursor has actually been moved.", "")]
		[EditorCondition("targetCursorOver", true)]
		[EditorEndCondition()]
		public bool targetCursorMoveOnly = false;
		/// <summary>
		/// Spawn at the target's position.
		/// - showTargetChanges is enabled.
		/// </summary>
		[EditorHelp("At Target Position", "Display the target information at the position of the target's game object.", "")]
		public bool atTargetObject = false;
		/// <summary>
		/// The child object to use when spawning at the target's position.
		/// - atTargetObject is enabled.
		/// </summary>
		[EditorHelp("Child Object", "Use a child object of the target to position the information.", "")]
		[EditorCondition("atTargetObject", true)]
		public ChildObjectSettings targetChildObject = new ChildObjectSettings();
		[EditorHelp("Relative To", "Select the corner of the UI box an additional target box position will be relative to.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public TextAnchor relativeTo = TextAnchor.UpperLeft;
		[EditorHelp("Offset", "The offset added to the box position per target.\n" +
			"When using relative offset, the offset is to the anchored position.\n" +
			"When displaying at the target position, the offset is so the target's game object.", "")]
		public Vector2 targetPositionOffset = Vector2.zero;

		/// <summary>
		/// The text displayed between each 2 targets.
		/// - showTargetChanges is enabled.
		/// - targetUseOneBox is enabled.
		/// </summary>
		[EditorHelp("Separation Text", "The text displayed between 2 targets.", "")]
		[EditorFoldout("Separation Text", "The text displayed between 2 targets.")]
		[EditorEndFoldout()]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public LanguageData<TextContent> targetSeparation = new LanguageData<TextContent>();
		/// <summary>
		/// Use an own target information layout.
		/// - showTargetChanges is enabled.
		/// </summary>
		[EditorHelp("Own Target Layout", "Override the default target information layout and use a custom layout for the targets of the ability/item.", "")]
		[EditorSeparator()]
		public bool ownTargetLayout = false;
		/// <summary>
		/// The target information layout.
		/// - showTargetChanges is enabled.
		/// - ownTargetLayout is enabled.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownTargetLayout", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public TargetInformationLayout targetLayout;
		#endregion
		#endregion

		#region functions

		/// <summary>
		/// After the base load, older saved data holding plain child names is moved into the child
		/// object settings.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			this.userChildObject.Upgrade(data, "userChildName");
			this.targetChildObject.Upgrade(data, "targetChildName");
		}
		#endregion

		#region variables
		/// <summary>
		/// The current combatant.
		/// </summary>
		protected Combatant user;
		/// <summary>
		/// The current targets.
		/// </summary>
		protected List<Combatant> targets;

		/// <summary>
		/// The user UI box instance.
		/// </summary>
		protected IUIBox boxUser = null;
		/// <summary>
		/// A list of target UI box instances.
		/// </summary>
		protected List<IUIBox> boxTarget = null;
		#endregion

		#region properties

		/// <summary>
		/// Gets the control id.
		/// </summary>
		public virtual int InputID
		{
			// Follows the user's input ID while showing a user, else the global control's.
			get
			{
				return (this.user != null ? this.user.InputID : Maki.Control.InputID);
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the user box should be inside the target list;
		/// </summary>
		protected virtual bool UserBoxInTargetList
		{
			// When user and targets share one box layout and neither is placed at a game object,
			// the user box becomes the first entry in the target box list, so index 0 of boxTarget
			// belongs to the user and target boxes start at 1.
			get
			{
				return this.showUserChanges == true && this.userBox.box.StoredAsset == this.targetBox.box.StoredAsset && this.atUserObject == false && this.atTargetObject == false && this.showTargetChanges == true && this.targetUseOneBox == false;
			}
		}
		/// <summary>
		/// Gets the user's UI box instance.
		/// </summary>
		protected virtual IUIBox UserBox
		{
			get
			{
				if (this.UserBoxInTargetList == true && this.boxTarget != null && this.boxTarget.Count > 0)
				{
					return this.boxTarget[0];
				}
				return this.boxUser;
			}
		}
		#endregion

		#region overrides

		/// <summary>
		/// Tick when focused and controlable.
		/// </summary>
		/// <param name="origin">The UI box calling this function.</param>
		/// <returns>If returning true, the boxes update function will be canceled.</returns>
		public virtual bool Tick(IUIBox origin)
		{
			// These boxes are not controllable, so ticks never cancel the box update.
			return false;
		}
		/// <summary>
		/// Tick when focused, but not controlable.
		/// </summary>
		/// <param name="origin">The UI box calling this function.</param>
		/// <returns>If returning true, the boxes update function will be canceled.</returns>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Tick when not focused and then not controlable.
		/// </summary>
		/// <param name="origin">The UI box calling this function.</param>
		/// <returns>If returning true, the boxes update function will be canceled.</returns>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when the mouse cursor is over an combatant.
		/// The given targets will be the combatants at that position.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="changed">The cursor moved to this combatant (true), or moved over it.</param>
		public virtual void CombatantCursorOver(Combatant combatant, bool changed)
		{
			// Shows the user box only while the cursor is over the user; with move only, repeated
			// checks happen only when the mouse moved.
			if (this.userCursorOver == true && (changed == true || (this.userCursorMoveOnly == true && Maki.Control.MouseMoved == true)))
			{
				var box = this.UserBox;
				if (box != null)
				{
					box.IsHidden = (this.user != combatant);
				}
			}
			if (this.targetCursorOver == true && this.targetUseOneBox == false && this.boxTarget != null && (changed == true || (this.targetCursorMoveOnly == true && Maki.Control.MouseMoved == true)))
			{
				// Skips the user's box at index 0 so boxes line up with the non-null targets.
				var first = (this.UserBoxInTargetList == true ? 1 : 0);
				var index = first;
				for (int i = 0; index < this.boxTarget.Count && i < this.targets.Count; ++i)
				{
					// Null targets get no box, so they are skipped without advancing the box index.
					if (this.targets[i] != null)
					{
						this.boxTarget[index++].IsHidden = (this.targets[i] != combatant);
					}
				}
			}
		}

		public virtual void BoxOpened(IUIBox origin)
		{
			
		}
		public virtual void BoxClosed(IUIBox origin)
		{
			
		}
		
		public virtual void FocusGained(IUIBox origin)
		{
			
		}
		public virtual void FocusLost(IUIBox origin)
		{
			
		}
		
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			
		}
		
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return false;
		}
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Called when the ok button has been accepted.
		/// </summary>
		public virtual void Accepted(IUIBox origin)
		{
			// Accepting or canceling closes all boxes of this control, not just the origin.
			this.Close();
		}

		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return false;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Called when the cancel button has been accepted.
		/// </summary>
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			this.Close();
		}
		#endregion

		#region functions

		/// <summary>
		/// Show the target changes using the given parameter.
		/// </summary>
		/// <param name="user">The user of the ability/item.</param>
		/// <param name="targets">The targets of the ability/item.</param>
		/// <param name="shortcut">The shortcut used.</param>
		public void Show(Combatant user, List<Combatant> targets, IShortcut shortcut)
		{
			// Nothing is shown outside the battle systems selected in the check.
			if (this.battleSystemCheck.Check() == true)
			{
				this.user = user;
				this.targets = targets;
				
				// Running count of boxes used in boxTarget; boxes from a previous Show are reused
				// by index and extras closed after.
				var index = 0;
				
				// user
				if (this.showUserChanges == true)
				{
					var targetLayout = (this.ownUserLayout == true ? this.userLayout : ORK.TargetSettings.targetInformationLayout);
					var info = new StatusChangeInformation(shortcut, user);
					var title = targetLayout.GetTitle(user, info, shortcut);
					var text = targetLayout.GetText(user, info, shortcut, false);
					
					if (this.UserBoxInTargetList == true)
					{
						// The user takes the first slot of the shared target box list here.
						var box = this.AddBox(user, index++, title, text);
						if (box != null && this.userCursorOver == true)
						{
							box.IsHidden = true;
						}
					}
					else
					{
						// An open user box is only refilled, keeping its position and hidden
						// state.
						if (this.boxUser != null)
						{
							this.boxUser.SetContent(title, text);
						}
						else
						{
							this.boxUser = this.userBox.Create();
							if (this.boxUser != null)
							{
								this.boxUser.Control = this;
								this.boxUser.IsControlable = false;

								this.boxUser.SetContent(title, text);
								if (this.userCursorOver == true)
								{
									this.boxUser.IsHidden = true;
								}

								if (this.atUserObject == true)
								{
									this.boxUser.ScreenOffset = this.userPositionOffset;
									this.boxUser.AtGameObject = this.userChildObject.GetChild(user.GameObject);
								}
								
								this.boxUser.Open();
							}
						}
					}
				}
				
				// targets
				if (this.showTargetChanges == true)
				{
					if (targets.Count > 0)
					{
						var targetLayout = (this.ownTargetLayout == true ? this.targetLayout : ORK.TargetSettings.targetInformationLayout);
						if (this.targetUseOneBox == true)
						{
							// One box holds all targets under a title with no combatant.
							var titleComparison = targetLayout.GetTitle(null, null, shortcut);
							UIContent textComparison = null;
							for (int i = 0; i < targets.Count; ++i)
							{
								if (targets[i] != null)
								{
									var text = targetLayout.GetText(targets[i], new StatusChangeInformation(shortcut, user, targets[i]), shortcut, this.targetBestiaryInformation);
									if (textComparison == null)
									{
										// The first target's text starts the combined content;
										// each later one is appended after the separation text.
										textComparison = text;
									}
									else
									{
										var targetSep = (UIText)this.targetSeparation.Current;
										textComparison.Add(text, targetSep.Text);
									}
								}
							}
							// Adds a box even if all targets were null, with empty content.
							this.AddBox(null, index++, titleComparison, textComparison);
						}
						else
						{
							for (int i = 0; i < targets.Count; ++i)
							{
								if (targets[i] != null)
								{
									var info = new StatusChangeInformation(shortcut, user, targets[i]);
									
									var title = targetLayout.GetTitle(targets[i], info, shortcut);
									var text = targetLayout.GetText(targets[i], info, shortcut, this.targetBestiaryInformation);
									
									var box = this.AddBox(targets[i], index++, title, text);
									// Starts hidden so only the hovered target's box shows.
									if (box != null && this.targetCursorOver == true)
									{
										box.IsHidden = true;
									}
								}
							}
						}
					}
				}
				
				// Closes boxes left over from a previous Show with more targets.
				this.DropBoxFrom(index);
				
				// check if current combatant is visible
				this.CombatantCursorOver(ORK.Battle.CursorOverCombatant, true);
			}
		}
		/// <summary>
		/// Adds a target UI box.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="index">The index.</param>
		/// <param name="title">The title.</param>
		/// <param name="text">The text.</param>
		protected IUIBox AddBox(Combatant combatant, int index, UIContent title, UIContent text)
		{
			if (this.boxTarget == null)
			{
				this.boxTarget = new List<IUIBox>();
			}
			// Reuses an existing box at this index, only updating content and position.
			if (index < this.boxTarget.Count)
			{
				this.boxTarget[index].SetContent(title, text);
				if (this.atTargetObject == true)
				{
					if (combatant != null)
					{
						this.boxTarget[index].ScreenOffset = this.targetPositionOffset;
						this.boxTarget[index].AtGameObject = this.targetChildObject.GetChild(combatant.GameObject);
					}
				}
				return this.boxTarget[index];
			}
			else
			{
				var box = this.targetBox.Create();
				if (box != null)
				{
					this.boxTarget.Add(box);
					box.Control = this;
					box.IsControlable = false;
					
					box.SetContent(title, text);
					if (this.atTargetObject == true)
					{
						if (combatant != null)
						{
							box.ScreenOffset = this.targetPositionOffset;
							box.AtGameObject = this.targetChildObject.GetChild(combatant.GameObject);
						}
					}
					else if (index > 0)
					{
						box.ScreenOffset = this.targetPositionOffset;
						box.SetRelativeTo(this.boxTarget[index - 1], this.relativeTo);
					}

					box.Open();
					return box;
				}
				else return null;
			}
		}
		/// <summary>
		/// Closes the target boxes starting with a specific box index.
		/// </summary>
		/// <param name="index">The index.</param>
		protected void DropBoxFrom(int index)
		{
			if (this.boxTarget != null)
			{
				for (int i = index; i < this.boxTarget.Count; ++i)
				{
					var box = this.boxTarget[i];
					// The index is stepped back after removal so the next box moves into the same
					// slot.
					this.boxTarget.RemoveAt(i--);
					box.Close();
				}
			}
		}
		/// <summary>
		/// Closes all boxes.
		/// </summary>
		public void Close()
		{
			this.user = null;
			this.targets = null;
			// A closing or closed user box is not closed again.
			if (this.boxUser != null)
			{
				if (this.boxUser.IsClosingOrClosed == false)
				{
					this.boxUser.Close();
				}
				this.boxUser = null;
			}
			if (this.boxTarget != null && this.boxTarget.Count > 0)
			{
				// Iterates a copy, since closing a box may change the list through the box
				// callbacks.
				var temp = new List<IUIBox>(this.boxTarget);
				for (int i = 0; i < temp.Count; ++i)
				{
					if (temp[i].IsClosingOrClosed == false)
					{
						temp[i].Close();
					}
				}
				this.boxTarget.Clear();
			}
		}
		#endregion
	}
}
