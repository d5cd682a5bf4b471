using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
  {
  using UnityObject = UnityEngine.Object;
  /// <summary>
  /// Class for combatant loot.
  /// </summary>
  public class CombatantLoot : BaseData
    {
    /// <summary>
    /// The loot setting selection.
    /// </summary>
    [EditorHelp("Loot", "Select the loot setting that will be used.\nOnly loot tables matching the combatant's level will be used to generate the loot.")]
    [EditorArray("Add Loot", "Adds a loot setting that will be used.", "",
        "Remove", "Removes this loot setting.", "", isCopy = true, isMove = true,
        foldout = true, foldoutText = new string[] { "Loot", "Select the loot setting that will be used.", "" })]
    [EditorEndCondition]
    [EditorAutoInit]
    public AssetSelection<LootAsset>[] loot;

    /// <summary>
    /// The loot origin.
    /// </summary>
    [EditorHelp("Loot Origin", "Select where the combatant's loot comes from:\n- None: No loot.\n- Start Inventory: The start inventory of the combatant will be used.\n- Loot: Loot tables are used.\n- Both: Start inventory and loot tables are used.")]
    public CombatantLootOrigin lootOrigin = CombatantLootOrigin.None;

    /// <summary>
    /// Generate loot from a single random loot setting or all.
    /// </summary>
    [EditorHelp("Get Random", "One of the defined loot settings will be selected randomly to create the loot.\nIf disabled, all loot settings are used.")]
    [EditorCondition("lootOrigin", CombatantLootOrigin.Loot)]
    [EditorCondition("lootOrigin", CombatantLootOrigin.Both)]
    public bool lootRandom = false;

    /// <summary>
    /// Gets the loot.
    /// </summary>
    /// <param name="combatant">The combatant who died.</param>
    /// <param name="looter">The combatant who receives the loot.</param>
    /// <param name="list">The list to put the loot into.</param>
    /// <param name="useAddType">If set to <c>true</c> use the item add type.</param>
    public virtual void GetLoot(
        Combatant combatant, Combatant looter, ref List<IShortcut> list, bool useAddType)
      {
      // Loot is appended to the list, so start inventory entries come before loot table entries
      // when both are used.
      if (CombatantLootOrigin.StartInventory == this.lootOrigin ||
          CombatantLootOrigin.Both == this.lootOrigin)
        {
        // get specific start inventory
        combatant.Setting.startInventory.GetLoot(
            combatant, looter, ref list, useAddType);
        // add default start inventory
        if (combatant.Setting.replaceDefaultStartInventory == false)
          {
          // The default start inventory is added on top of the combatant's own unless the
          // combatant replaces it.
          ORK.Combatants.startInventory.GetLoot(
              combatant, looter, ref list, useAddType);
          }
        }
      if (CombatantLootOrigin.Loot == this.lootOrigin ||
          CombatantLootOrigin.Both == this.lootOrigin)
        {
        if (this.lootRandom == true)
          {
          // An empty loot array gives no table loot instead of failing on the random pick.
          if (this.loot.Length > 0)
            {
            // The upper bound is exclusive, so every index from 0 to Length - 1 can be picked with
            // equal chance.
            LootAsset randomLoot = this.loot[UnityWrapper.Range(0, this.loot.Length)].StoredAsset;

            // If the picked entry has no asset, no loot is given; there is no retry with another
            // entry.
            if (randomLoot != null)
              {
              randomLoot.Settings.Get(ref list, combatant, looter, useAddType);
              }
            }
          }
        else
          {
          int i;

          // Every entry with an asset adds its loot in array order; empty entries are skipped.
          for (i = 0; i < this.loot.Length; i++)
            {
            if (this.loot[i].StoredAsset != null)
              {
              this.loot[i].StoredAsset.Settings.Get(
                  ref list, combatant, looter, useAddType);
              }
            }
          }
        }
      }
    }
  }
