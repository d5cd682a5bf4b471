using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A shortcut for grid orientation.
	/// </summary>
	public class GridOrientationShortcut : IShortcut
	{
		/// <summary>
		/// If targets center should be used for orientation.
		/// </summary>
		private bool useCenter = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridOrientationShortcut"/> class.
		/// </summary>
		public GridOrientationShortcut()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GridOrientationShortcut"/> class.
		/// </summary>
		/// <param name="useCenter">If use center.</param>
		public GridOrientationShortcut(bool useCenter)
		{
			// useCenter decides whether Use faces the center of all targets or the first valid
			// one.
			this.useCenter = useCenter;
		}

		/// <summary>
		/// Gets a copy of the IShortcut, usually this(this shortcut) is called.
		/// This will be a new instance of the shortcut with the selected amount.
		/// </summary>
		/// <returns>The new shortcut.</returns>
		/// <param name="q">The amount of the new shortcut.</param>
		public IShortcut GetCopy(int q)
		{
			return new GridOrientationShortcut(this.useCenter);
		}

		/// <summary>
		/// Determines whether the shortcut is equal to the specified IShortcut.
		/// </summary>
		/// <param name="shortcut">The IShortcut to compare.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			// Shortcuts with different useCenter values are distinct, since they rotate
			// differently.
			return shortcut is GridOrientationShortcut
				&& this.useCenter
					== ((GridOrientationShortcut)shortcut).useCenter;
		}

		/********************************
			Amount handling
		********************************/
		/// <summary>
		/// Gets or sets the amount of the shortcut.
		/// Some shortcuts have no amount and will always return 0.
		/// </summary>
		/// <value>The amount.</value>
		public int Quantity
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
		/// <summary>
		/// Gets the formatted amount of the shortcut.
		/// </summary>
		public string QuantityFormatted
		{
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}
		/// <summary>
		/// Formats the amount of the shortcut.
		/// </summary>
		/// <param name="quantity">Quantity.</param>
		/// <returns>The formatted amount.</returns>
		public string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		/********************************
			UI handling
		********************************/
		/// <summary>
		/// Gets UI settings which should be used by the shortcut.
		/// Shortcuts type settings can be returned, if there is no custom setting needed.
		/// </summary>
		public virtual UIShortcutSettings GetUISettings()
		{
			return ORK.ShortcutSettings.defaultUI;
		}
		/********************************
			Usage handling
		********************************/
		/// <summary>
		/// Gets a list of possible targets the shortcut could be used on.
		/// </summary>
		/// <param name="user">The combatant which wants to use the shortcut.</param>
		/// <param name="available">A list of available combatants the user could use the shortcut on.</param>
		/// <returns>A list of combatants that are valid targets.</returns>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			List<Combatant> targets = new List<Combatant>();
			for(int i = 0; i < available.Count; i++)
			{
				if(this.CanTarget(user, available[i]))
				{
					// Adds each valid combatant once.
					targets.Add(available[i]);
				}
			}
			return targets;
		}
		/// <summary>
		/// Checks if the shortcut can be used on the target.
		/// </summary>
		/// <param name="user">The combatant which wants to use the shortcut.</param>
		/// <param name="target">The combatant which should be used.</param>
		/// <returns>If the target combatant is valid.</returns>
		public bool CanTarget(Combatant user, Combatant target)
		{
			// A GameObject is required because the rotation reads its transform position.
			return target != null
				&& target.Battle.InBattle
				&& target.Grid.Cell != null
				&& target.GameObject != null;
		}
		/// <summary>
		/// Checks if the shortcut can be used in this state.
		/// </summary>
		/// <param name="useIn">The battle state.</param>
		/// <returns>If the shortcut can be used.</returns>
		public bool IsUseable(UseableIn useIn)
		{
			return UseableIn.Battle == useIn;
		}
		/// <summary>
		/// Determines whether the shortcut can be used by the specified user.
		/// </summary>
		/// <param name="user">The combatant which should use the shortcut.</param>
		/// <param name="checkTime">If usage time should be checked.</param>
		/// <param name="checkUseCosts">If usage costs should be checked.</param>
		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts)
		{
			// Movement-stopping and all-action-blocking effects also block turning. No time cost
			// is checked, so turning does not spend the turn's time here.
			return user != null
				&& !user.Status.IsDead
				&& user.Battle.InBattle
				&& !user.Actions.BlockActionUse
				&& user.Actions.ActionState == CombatantActionState.Available
				&& !user.Status.Effects.BlockAllActions
				&& !user.Status.Effects.StopMovement
				&& (user.Battle.BattleMenu == null || 
						user.Battle.BattleMenu.Mode != BattleMenuMode.GridOrientation);
		}
		/// <summary>
		/// Checks if the shortcut is allowed to be droped onto a combatant in battle.
		/// </summary>
		public bool IsDropable()
		{
			return false;
		}
		/// <summary>
		/// Uses the shortcut with the specified user, targets and action state.
		/// The return value signals if the shortcut was used successfully,
		/// this does not always mean the targets where affected.
		/// </summary>
		/// <param name="user">The combatant which should use the shortcut.</param>
		/// <param name="targets">The combatant(s) which should be targeted with the shortcut.</param>
		/// <param name="useAction">If the usage should be an action(endure usage costs and cooldown), else it will be used directly.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			if(this.CanUse(user, true, true))
			{
				// A player targeting only themselves gets the interactive orientation selection
				// instead of an immediate turn.
				if(user.IsPlayerControlled() && !user.IsAIControlled()
					&& targets.Count == 1 && targets[0] == user)
				{
					// start orientation selection
					user.Battle.BattleMenu.ExternalStoreCurrent(BattleMenuMode.GridOrientation);
					user.Battle.BattleMenu.StartGridOrientationSelection(this, user.Battle.BattleMenu.IsOpen);
				}
				else
				{
					// rotate
					if(this.useCenter)
					{
						// Diagonal facing is allowed unless the grid orientation settings block
						// it. With useCenter every target counts, including ones CanTarget would
						// reject.
						BattleGridHelper.RotateToPosition(user, ORKTransformHelper.GetCenterPosition(targets), !ORK.BattleGridSettings.orientationSelection.blockDiagonalRotation);
					}
					else
					{
						for(int i = 0; i < targets.Count; i++)
						{
							// Without useCenter only the first valid target sets the facing.
							if(this.CanTarget(user, targets[i]))
							{
								BattleGridHelper.RotateToPosition(user, targets[i].GameObject.transform.position, !ORK.BattleGridSettings.orientationSelection.blockDiagonalRotation);
								break;
							}
						}
					}
				}
				// Returns true even when no target was valid and no rotation happened.
				return true;
			}
			// can not use
			return false;
		}
		/********************************
			Asset handling
		********************************/
		/// <summary>
		/// Gets the ID of the shortcut.
		/// If the shortcut is an Asset, the ID of the AssetFile will always be returned.
		/// </summary>
		public int ID
		{
			get
			{
				return -1;
			}
		}
		/// <summary>
		/// Gets the name of the shortcut.
		/// </summary>
		public string GetName()
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetName();
		}
		/// <summary>
		/// Gets the short name of the shortcut.
		/// Usually used on slots, because it mostly doesnt fit.
		/// </summary>
		public string GetShortName()
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetShortName();
		}
		/// <summary>
		/// Gets the description of the shortcut.
		/// Usually used on info displays.
		/// </summary>
		public string GetDescription()
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetDescription();
		}
		/// <summary>
		/// Gets a text code to show the icon of the shortcut.
		/// </summary>
		public string GetIconTextCode()
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetIconTextCode();
		}
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		public Texture GetIconTexture()
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetIconTexture();
		}
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetIconSprite();
		}
		/// <summary>
		/// Gets a custom settings.
		/// </summary>
		/// <returns>The custom data.</returns>
		/// <param name="contentKey">The key of the custom data.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return ORK.BattleTexts.gridOrientationCommandContent.GetCustomContent(contentKey);
		}
		/********************************
			Drag handling
		********************************/
		/// <summary>
		/// Get drag wrapper for this shortcut, usable for drag.
		/// </summary>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		/********************************
			Portrait handling
		********************************/
		/// <summary>
		/// Gets a portrait defined by the IPortraitType.
		/// On error, may return null.
		/// </summary>
		/// <param name="portraitType">Type of portrait.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return null;
		}
		/********************************
			Preview handling
		********************************/
		/// <summary>
		/// Gets the preview for the parameter for the combatant.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="selectedPreview">The currently selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}
		/********************************
			Save handling
		********************************/
		/// <summary>
		/// Save the data of the object.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();

			// The only state of this shortcut, saved under "useCenter" and read back with the same
			// key.
			data.Set("useCenter", this.useCenter);

			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));

			return data;
		}
		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="data">The saved DataObject.</param>
		public void LoadGame(DataObject data)
		{
			if(data != null)
			{
				// The ref read leaves the current value when the key is missing.
				data.Get("useCenter", ref this.useCenter);
			}
		}
	}
}
