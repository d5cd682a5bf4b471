using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defend shortcut.
	/// </summary>
	/// <description>
	/// Default defend shortcut.
	/// </description>
	public class DefendShortcut : IShortcut, IPortraitContent, IContentCombatantInfo, ICastTime, IUseCostDisplay, IUIShortcut
	{
		
		/// <summary>
		/// DefendShortcut constructor
		/// </summary>
		public DefendShortcut()
		{
		}
		
		/// <summary>
		/// Gets the copy.
		/// </summary>
		/// <returns>The copy.</returns>
		/// <param name="q">Q.</param>
		public IShortcut GetCopy(int q)
		{
			// Defend carries no state, so every copy is a fresh, equivalent instance and the
			// quantity is ignored.
			return new DefendShortcut();
		}
		
		/// <summary>
		/// Determines whether the shortcut is equal to the given shortcut.
		/// </summary>
		/// <returns><c>true</c> if equal; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">The shortcut.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			// All defend shortcuts are interchangeable, so any other DefendShortcut compares
			// equal.
			return shortcut is DefendShortcut;
		}
		
		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity {
			get
			{
				// Defend has no stock, so the quantity is always 0 and setting it has no effect.
				return 0;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// Gets the formatted quantity.
		/// </summary>
		/// <value>The formatted quantity.</value>
		public string QuantityFormatted {
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}
		
		/// <summary>
		/// Format the quantity with the text settings format.
		/// </summary>
		/// <param name="quantity"></param>
		/// <returns></returns>
		public string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		
		/// <summary>
		/// Returns the ui settings.
		/// </summary>
		public virtual UIShortcutSettings GetUISettings()
		{
			return ORK.ShortcutSettings.defaultUI;
		}
		
		/// <summary>
		/// Returns the cast time setting.
		/// </summary>
		/// <returns>The cast time.</returns>
		/// <param name="user">The defend user.</param>
		public CastTime GetCastTimeSetting(Combatant user)
		{
			return ORK.BattleSettings.defendCastTime.GetCastTime(user);
		}
		
		/// <summary>
		/// Prints out the start message of the cast time.
		/// </summary>
		/// <param name="user">The user of the shortcut.</param>
		/// <param name="target">The target.</param>
		/// <param name="statusChangesTarget">The status changes of all targets.</param>
		public void ShowCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget)
		{
			ORK.ConsoleSettings.actionCast.Print(user, target, statusChangesTarget, this);
		}
		
		/// <summary>
		/// Prints out the canceled message.
		/// </summary>
		/// <param name="user">The user of the shortcut.</param>
		/// <param name="target">The target.</param>
		/// <param name="statusChangesTarget">The status changes of all targets.</param>
		public void ShowCancelCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget)
		{
			ORK.ConsoleSettings.actionCastCancel.Print(user, target, statusChangesTarget, this);
		}
		
		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">The user.</param>
		/// <param name="available">All available targets.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			List<Combatant> possible = new List<Combatant>();
			// Defend targets only its user, whatever the available list holds.
			possible.Add(user);
			return possible;
		}
		
		/// <summary>
		/// Checks if the user can target the target combatant.
		/// </summary>
		/// <returns><c>true</c> if the user can target the combatant; otherwise, <c>false</c>.</returns>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return user == target;
		}
		
		/// <summary>
		/// Checks if the command is useable in the specific place.
		/// </summary>
		/// <returns>true if useable</returns>
		/// <param name="useIn">Use in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			// Defend works only in battle, never in the field or menus.
			return useIn == UseableIn.Battle;
		}
		
		/// <summary>
		/// Checks if a combatant can use the shortcut.
		/// </summary>
		/// <returns>true, if use is possible</returns>
		/// <param name="user">The combatant</param>
		/// <param name="checkTime">Checks the time</param>
		/// <param name="checkUseCosts">true to check use costs</param>
		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts)
		{
			// The action-cost check is skipped when checkTime is false, but every other condition
			// always applies; a dead, busy or action-blocked user cannot defend.
			return user != null && !user.Status.IsDead && user.Battle.InBattle && !user.Actions.BlockActionUse && 
				user.Actions.ActionState == CombatantActionState.Available && !user.Status.Effects.BlockDefend &&
				(!checkTime || user.Battle.CanUse(ORK.Battle.GetDefendActionCost(user)));
		}
		
		/// <summary>
		/// Check if the command is dropable.
		/// </summary>
		/// <returns>true, if is dropable</returns>
		public bool IsDropable()
		{
			return false;
		}
		
		/// <summary>
		/// Use the shortcut.
		/// </summary>
		/// <returns>true on success.</returns>
		/// <param name="user">The user of the shortcut.</param>
		/// <param name="targets">The targets</param>
		/// <param name="useAction">True, if to use action and decrease quantity/price, otherwise false.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			// This always checks time and costs, whatever the caller wants, and needs exactly one
			// target that is the user; anything else returns false.
			if(this.CanUse(user, true, true) && targets.Count == 1 && targets[0] == user)
			{
				if(useAction)
				{
					// Queuing the action lets the battle system pay its cost and turn; without
					// useAction the defending state is set at once with no action.
					user.Actions.AddAccess(new DefendAction(user), false);
				}
				else
				{
					user.Battle.Defending = true;
				}

				return true;
			}
			return false;
		}
		
		
		/// <summary>
		/// Gets the ID of the shortcut.
		/// </summary>
		/// <value>The ID.</value>
		public int ID
		{
			get
			{
				// Defend is not a data entry, so -1 marks it as having no ID.
				return -1;
			}
		}
		
		/// <summary>
		/// Returns the name.
		/// </summary>
		public string GetName ()
		{
			return ORK.BattleTexts.defendCommandContent.GetName();
		}

		/// <summary>
		/// Returns the short name.
		/// </summary>
		public string GetShortName ()
		{
			return ORK.BattleTexts.defendCommandContent.GetShortName();
		}
		
		/// <summary>
		/// Returns the description.
		/// </summary>
		public string GetDescription ()
		{
			return ORK.BattleTexts.defendCommandContent.GetDescription();
		}

		/// <summary>
		/// Returns the icon text code.
		/// </summary>
		public string GetIconTextCode ()
		{
			return ORK.BattleTexts.defendCommandContent.GetIconTextCode();
		}
		
		/// <summary>
		/// Returns the icon texture.
		/// </summary>
		public Texture GetIconTexture ()
		{
			return ORK.BattleTexts.defendCommandContent.GetIconTexture();
		}
		
		/// <summary>
		/// Returns the icon/portrait sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return ORK.BattleTexts.defendCommandContent.GetIconSprite();
		}
		
		/// <summary>
		/// Returns the content value of the custom key.
		/// </summary>
		/// <returns>The content value or empty string if not existing.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return ORK.BattleTexts.defendCommandContent.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Returns the shortcut info.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="combatant">The combatant.</param>
		public string GetInfo(Combatant combatant)
		{
			// The info text is only the use cost.
			return this.GetUseCostText(combatant);
		}
		
		/// <summary>
		/// Gets the use cost text.
		/// </summary>
		/// <returns>The use cost text.</returns>
		/// <param name="user">The combatant using the shortcut.</param>
		public string GetUseCostText(Combatant user)
		{
			return ORK.TextDisplaySettings.useCostDisplay.GetActionCost(this.GetActionCost(
				user, ORK.Battle.System != null ? ORK.Battle.System : 
				ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem()));
		}
		
		/// <summary>
		/// Gets the action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">The combatant</param>
		public float GetActionCost(Combatant user)
		{
			return this.GetActionCost(user, ORK.Battle.System != null ? ORK.Battle.System : 
				ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem());
		}
		
		/// <summary>
		/// Gets the action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">The combatant.</param>
		/// <param name="battleSystem">The active battle system.</param>
		public float GetActionCost(Combatant user, BattleSystem battleSystem)
		{
			if(battleSystem != null)
			{
				// This cost comes from the chosen battle system's settings, while CanUse checks
				// time against ORK.Battle's defend cost.
				return battleSystem.settings.GetDefendActionCost(user);
			}
			return 0;
		}
		
		/// <summary>
		/// Gets the shortcut drag.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">User.</param>
		public DragShortcutWrapper GetDrag (Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		
		/// <summary>
		/// Returns the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">The linked portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return null;
		}
		

		/// <summary>
		/// Gets the status preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="selectedPreview">The selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}
		
		/// <summary>
		/// Saves state to save file.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			// Only the type name is saved, since defend has nothing else to restore.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			return data;
		}
		
		/// <summary>
		/// Loads the state from the saved savefile.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if(data != null)
			{
			}
		}

	}
}
