/*
 * Holds one loot dialogue implementation, picked in the editor by type name, together with flags
 * for which battle outcomes it applies to. EditorAutoSetup keeps the settings object matching the
 * type string, and CheckOutcome reads the current battle outcome to decide whether this dialogue
 * is used.
 */
using System;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework.UI
{
	public class LootDialogueSettings : BaseData, IFoldoutInfo
	{
		[EditorHelp("Loot Dialogue Type", "Select which type of loot dialogue is used:")]
		[EditorInfo(settingAutoSetup = "settings",
            settingBaseType = typeof(BaseLootDialogueSettings))]
		public string type = typeof(SimpleLootDialogueSettings).ToString();
		[EditorHelp("Victory", "When the player won the battle.")]
		[EditorSeparator]
		[EditorTitleLabel("Battle Outcome")]
		[EditorLabel("Select for which battle outcome this loot dialogue will be used.")]
		public bool onVictory = true;
		[EditorHelp("Escape", "When the player escaped the battle.")]
		public bool onEscape = true;
		[EditorHelp("Defeat", "When the player was defeated.")]
		public bool onDefeat = true;
		[EditorHelp("Leave Arena", "When the player escapes by leaving the battle arena.")]
		public bool onLeaveArena = true;
		[EditorHelp("Immediate Collection", "When the current battle system is set up to collect battle gains immediately.")]
		public bool onImmediateCollection = true;
		[EditorHelp("No Outcome", "When no battle outcome has been achieved yet (e.g. collecting gains during running battle).")]
		public bool onNoOutcome = true;
		[EditorSeparator]
		public BaseLootDialogueSettings settings = new SimpleLootDialogueSettings();


		public LootDialogueSettings()
		{
		}


		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}

        /// <summary>
        /// Acts for any field name, and runs when settings is null or not of the type named in
        /// type. Any existing data is carried into the new instance. If reflection cannot make a
        /// BaseLootDialogueSettings from the name, it falls back to the simple dialogue and
        /// rewrites type so both fields agree again.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
			if (this.settings == null || !this.settings.IsType(this.type))
			{
				DataObject oldData = this.settings != null ? this.settings.GetData() : null;
				object type = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseLootDialogueSettings));
				if (type is BaseLootDialogueSettings)
				{
					this.settings = (BaseLootDialogueSettings)type;
					this.settings.SetData(oldData);
				}
				else
				{
					this.settings = new SimpleLootDialogueSettings();
					this.settings.SetData(oldData);
					this.type = this.settings.GetType().ToString();
				}
			}
		}

		
		/// <summary>
		/// Immediate collection wins only when its flag is also set; otherwise the current outcome
		/// in ORK.Battle picks the matching flag. For example, immediateCollection true with
		/// onImmediateCollection false and a Defeat outcome returns onDefeat. An outcome matching
		/// none of these branches returns false.
		/// </summary>
		public bool CheckOutcome(bool immediateCollection)
		{
			if (immediateCollection && this.onImmediateCollection)
			{
				return true;
			}
			else if (BattleOutcome.Victory == ORK.Battle.Outcome)
			{
				return this.onVictory;
			}
			else if (BattleOutcome.Escape == ORK.Battle.Outcome)
			{
				return this.onEscape;
			}
			else if (BattleOutcome.Defeat == ORK.Battle.Outcome)
			{
				return this.onDefeat;
			}
			else if (BattleOutcome.LeaveArena == ORK.Battle.Outcome)
			{
				return this.onLeaveArena;
			}
			else if (ORK.Battle.Outcome == BattleOutcome.None)
			{
				return this.onNoOutcome;
			}
			return false;
		}
	}
}
