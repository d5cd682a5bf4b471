using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A shortcut for grid movement.
	/// </summary>
	public class GridMoveShortcut : IShortcut, ICastTime, IUseCostDisplay
	{
		/// <summary>
		/// The grid move settings.
		/// </summary>
		public GridMoveSettings gridMove;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridMoveShortcut"/> class.
		/// </summary>
		public GridMoveShortcut()
		{
			this.gridMove = new GridMoveSettings();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="GridMoveShortcut"/> class.
		/// </summary>
		/// <param name="gridMove">Grid move.</param>
		public GridMoveShortcut(GridMoveSettings gridMove)
		{
			this.gridMove = gridMove;
		}

		/// <summary>
		/// Gets a copy of the IShortcut, usually this(this shortcut) is called.
		/// This will be a new instance of the shortcut with the selected amount.
		/// </summary>
		/// <returns>The new shortcut.</returns>
		/// <param name="q">The amount of the new shortcut.</param>
		public IShortcut GetCopy(int q)
		{
			// The copy shares the same GridMoveSettings instance instead of copying it, so changes
			// through one shortcut show in the other.
			return new GridMoveShortcut(this.gridMove);
		}

		/// <summary>
		/// Determines whether the shortcut is equal to the specified IShortcut.
		/// </summary>
		/// <param name="shortcut">The IShortcut to compare.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			if(shortcut is GridMoveShortcut)
			{
				GridMoveShortcut m = (GridMoveShortcut)shortcut;
				// Equality compares only the move type; other grid move settings are not
				// considered.
				return this.gridMove.moveType == m.gridMove.moveType;
			}
			return false;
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
		/// Gets the cast time setting.
		/// </summary>
		/// <returns>The cast time setting.</returns>
		/// <param name="user">The user of the shortcut.</param>
		public CastTime GetCastTimeSetting(Combatant user)
		{
			return ORK.BattleSettings.gridMoveCastTime.GetCastTime(user);
		}
		/// <summary>
		/// Show the command casting console text of the command.
		/// Is usually called onces, when the user wants to cast the command.
		/// </summary>
		/// <param name="user">The combatant which wants to use the shortcut.</param>
		/// <param name="target">The targeted combatant.</param>
		/// <param name="statusChangesTarget">The status changes targeted by the command.</param>
		public void ShowCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget)
		{
			ORK.ConsoleSettings.actionCast.Print(user, target, statusChangesTarget, this);
		}
		/// <summary>
		/// Show the command casting cancel console text of the command.
		/// Is usually called onces, when cast is canceled.
		/// </summary>
		/// <param name="user">The combatant which wants to use the shortcut.</param>
		/// <param name="target">The targeted combatants.</param>
		/// <param name="statusChangesTarget">The status changes targeted by the command.</param>
		public void ShowCancelCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget)
		{
			ORK.ConsoleSettings.actionCastCancel.Print(user, target, statusChangesTarget, this);
		}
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
					// Adds each valid combatant.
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
			return target != null
				&& target.Battle.InBattle
				&& target.Grid.Cell != null;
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
			// Unlike grid examine this is open to AI users; checkTime asks the battle whether the
			// grid move action cost can still be paid. checkUseCosts is unused.
			return user != null
				&& !user.Status.IsDead
				&& user.Battle.InBattle
				&& !user.Actions.BlockActionUse
				&& user.Actions.ActionState == CombatantActionState.Available
				&& user.Grid.CanMove
				&& (user.Battle.BattleMenu == null || 
						user.Battle.BattleMenu.Mode != BattleMenuMode.GridMove)
				&& (!checkTime || user.Battle.CanUse(ORK.Battle.GetGridMoveActionCost(user)));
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
				// A player choosing only themselves opens the interactive move selection; any
				// other caller or target list goes straight to building a move action.
				if(user.IsPlayerControlled() && !user.IsAIControlled()
					&& targets.Count == 1 && targets[0] == user)
				{
					// start move selection
					user.Battle.BattleMenu.ExternalStoreCurrent(BattleMenuMode.GridMove);
					// The menu mode is stored first so closing the move selection restores the
					// previous menu.
					user.Battle.BattleMenu.StartGridMoveSelection(this, user.Battle.BattleMenu.IsOpen, true);
				}
				else
				{
					// move
					GridMoveAction action = null;
					this.gridMove.GetMoveAction(user.Call, user, targets, null, null, out action, this);
					// GetMoveAction may yield no action, for example when no move is possible;
					// then nothing is queued but Use still returns true.
					if(action != null)
					{
						// The action is queued through the user's action access rather than run
						// here.
						user.Actions.AddAccess(action, false);
					}					
				}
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
			return ORK.BattleTexts.gridMoveCommandContent.GetName();
		}
		/// <summary>
		/// Gets the short name of the shortcut.
		/// Usually used on slots, because it mostly doesnt fit.
		/// </summary>
		public string GetShortName()
		{
			return ORK.BattleTexts.gridMoveCommandContent.GetShortName();
		}
		/// <summary>
		/// Gets the description of the shortcut.
		/// Usually used on info displays.
		/// </summary>
		public string GetDescription()
		{
			return ORK.BattleTexts.gridMoveCommandContent.GetDescription();
		}
		/// <summary>
		/// Gets a text code to show the icon of the shortcut.
		/// </summary>
		public string GetIconTextCode()
		{
			return ORK.BattleTexts.gridMoveCommandContent.GetIconTextCode();
		}
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		public Texture GetIconTexture()
		{
			return ORK.BattleTexts.gridMoveCommandContent.GetIconTexture();
		}
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return ORK.BattleTexts.gridMoveCommandContent.GetIconSprite();
		}
		/// <summary>
		/// Gets a custom settings.
		/// </summary>
		/// <returns>The custom data.</returns>
		/// <param name="contentKey">The key of the custom data.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return ORK.BattleTexts.gridMoveCommandContent.GetCustomContent(contentKey);
		}
		/********************************
			Combatant info handling
		********************************/
		/// <summary>
		/// Gets the info for the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public string GetInfo(Combatant combatant)
		{
			return this.GetUseCostText(combatant);
		}
		/********************************
			Use cost handling
		********************************/
		/// <summary>
		/// Gets the use cost text.
		/// </summary>
		/// <returns>The use cost text.</returns>
		/// <param name="user">The user.</param>
		public string GetUseCostText(Combatant user)
		{
			// Uses the running battle system, or the display settings' configured one outside
			// battle, so a cost can be shown in menus before any fight.
			return ORK.TextDisplaySettings.useCostDisplay.GetActionCost(this.GetActionCost(user, 
			                                                                           ORK.Battle.System != null ? ORK.Battle.System 
			                                        : ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem()));
		}
		/// <summary>
		/// Gets the use cost value
		/// </summary>
		/// <returns>The use cost value.</returns>
		/// <param name="user">The user.</param>
		public float GetActionCost(Combatant user)
		{
			return this.GetActionCost(user, 
			                          ORK.Battle.System != null ? ORK.Battle.System 
			                          : ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem());
		}
		/// <summary>
		/// Gets the use cost value
		/// </summary>
		/// <returns>The use cost value.</returns>
		/// <param name="user">The user.</param>
		/// <param name="battleSystem">The battle system.</param>
		public float GetActionCost(Combatant user, BattleSystem battleSystem)
		{
			if(battleSystem != null)
			{
				return battleSystem.settings.GetGridMoveActionCost(user);
			}
			// Without any battle system the cost is 0.
			return 0;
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

			// The move settings are saved under "gridMove"; LoadGame must read the same key.
			data.Set("gridMove", this.gridMove.GetData());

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
				// A fresh settings object is created so loading never alters settings shared with
				// a copy made by GetCopy.
				this.gridMove = new GridMoveSettings();
				this.gridMove.SetData(data.GetFile("gridMove"));
			}
		}
	}
}
