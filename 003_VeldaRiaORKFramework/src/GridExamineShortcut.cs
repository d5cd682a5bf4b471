using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A shortcut for grid examine.
	/// </summary>
	public class GridExamineShortcut : IShortcut
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GridExamineShortcut"/> class.
		/// </summary>
		public GridExamineShortcut()
		{
		}

		/// <summary>
		/// Gets a copy of the IShortcut, usually this(this shortcut) is called.
		/// This will be a new instance of the shortcut with the selected amount.
		/// </summary>
		/// <returns>The new shortcut.</returns>
		/// <param name="q">The amount of the new shortcut.</param>
		public IShortcut GetCopy(int q)
		{
			// The amount is ignored because this shortcut carries no state; every copy is
			// interchangeable.
			return new GridExamineShortcut();
		}

		/// <summary>
		/// Determines whether the shortcut is equal to the specified IShortcut.
		/// </summary>
		/// <param name="shortcut">The IShortcut to compare.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			// Any two grid examine shortcuts count as equal, since there are no settings to
			// compare.
			return shortcut is GridExamineShortcut;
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
				// Always 0 and the setter discards values, so formatting and stacking code sees no
				// amount.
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
					// Adds the checked combatant once per valid target; the list is empty when
					// none qualify.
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
			// A target needs a grid cell, because Use starts the examine at that cell.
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
			// Only a player-controlled, non-AI combatant may examine; the last check keeps a
			// second examine from starting while the battle menu is already in examine mode. No
			// time or use cost is checked, so the flags are ignored.
			return user != null
				&& !user.Status.IsDead
				&& user.Battle.InBattle
				&& !user.Actions.BlockActionUse
				&& user.Actions.ActionState == CombatantActionState.Available
				&& user.IsPlayerControlled()
				&& !user.IsAIControlled()
				&& (user.Battle.BattleMenu == null || 
						user.Battle.BattleMenu.Mode != BattleMenuMode.GridExamine);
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
				// grid examine
				for(int i = 0; i < targets.Count; i++)
				{
					if(this.CanTarget(user, targets[i]))
					{
						// The current menu state is stored before switching, so the menu can
						// return to it when examining ends.
						user.Battle.BattleMenu.ExternalStoreCurrent(BattleMenuMode.GridExamine);
						// Only the first valid target is examined; the rest of the list is
						// skipped.
						user.Battle.BattleMenu.StartGridExamine(targets[i].Grid.Cell, user.Battle.BattleMenu.IsOpen);
						break;
					}
				}
				// Returns true once CanUse passes, even when no target had a cell and nothing was
				// started.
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
				// -1 marks this as a built-in command rather than an asset with a file ID.
				return -1;
			}
		}
		/// <summary>
		/// Gets the name of the shortcut.
		/// </summary>
		public string GetName()
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetName();
		}
		/// <summary>
		/// Gets the short name of the shortcut.
		/// Usually used on slots, because it mostly doesnt fit.
		/// </summary>
		public string GetShortName()
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetShortName();
		}
		/// <summary>
		/// Gets the description of the shortcut.
		/// Usually used on info displays.
		/// </summary>
		public string GetDescription()
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetDescription();
		}
		/// <summary>
		/// Gets a text code to show the icon of the shortcut.
		/// </summary>
		public string GetIconTextCode()
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetIconTextCode();
		}
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		public Texture GetIconTexture()
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetIconTexture();
		}
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetIconSprite();
		}
		/// <summary>
		/// Gets a custom settings.
		/// </summary>
		/// <returns>The custom data.</returns>
		/// <param name="contentKey">The key of the custom data.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return ORK.BattleTexts.gridExamineCommandContent.GetCustomContent(contentKey);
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

			// Only the type name is saved, which is enough to recreate this stateless shortcut on
			// load.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));

			return data;
		}
		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="data">The saved DataObject.</param>
		public void LoadGame(DataObject data)
		{
			// Nothing to restore; the null check only guards the empty load path.
			if(data != null)
			{
				
			}
		}
	}
}
