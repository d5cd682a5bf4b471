/*
 * Adds, removes or toggles status effects on the combatants from the object selection. When the
 * scope isn't Current, each target is replaced by its group's members. Effects come either from
 * the configured StatusEffectChange list, applied through Change, or from StatusEffect instances
 * in selected data, applied through ChangeSelectedData. The user is the separate user combatant
 * when that is enabled. Otherwise it is each target in list mode, or each stored effect's own user
 * in selected-data mode. SetData maps the legacy wholeGroup and onlyBattle flags onto the scope,
 * and Execute always continues to next.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node changing status effects of a combatant.
	/// </summary>
	[EditorHelp("Change Status Effect", "Changes the status effects of a combatant or the combatant's group." +
		"\nThe combatant is used as caster and target of the status effect.", "")]
	[NodeInfo("Combatant/Status")]
	public class ChangeStatusEffectNode : BaseSchematicNode
	{
		/* editor properties */
		
		[EditorCondition("useSeparateUser", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection userObject;
		
		/// <summary>
		/// Read only when useSelectedData is on; it supplies the stored StatusEffect instances.
		/// </summary>
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
			
		[EditorHelp("Combatant Scope", "Select the scope that will be used:" +
			"\n- Current: The combatant itself." +
			"\n- Battle: The members of the combatant's battle group." +
			"\n- Group: All members of the combatant's group (in the order they joined)." +
			"\n- Non Battle: The members not in the combatant's battle group." +
			"\n- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups)." +
			"\n- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups)." +
			"\n- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		
		[EditorHelp("Use User Combatant", "Use a defined combatant as user for the status effect changes." +
			"\nIf disabled, the target of the changes is also the user. When using status effects from selected data it'll use the stored effect's user.", "")]
		[EditorSeparator]
		public bool useSeparateUser = false;
		
		[EditorHelp("Use Selected Data", "Use status effects stored in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Status Effect Changes")]
		public bool useSelectedData = false;
		
		/// <summary>
		/// Applies only to the selected-data path; the configured list carries its own change per
		/// entry.
		/// </summary>
		[EditorHelp("Change", "Select how the status effect will be changed:" +
			"\n- Add: The status effects are added to the combatant." +
			"\n- Remove: The status effects are removed from the combatant." +
			"\n- Toggle: The status effects are toggled, i.e. if an effect is added, it will be removed, if an effect isn't added, it will be added.", "")]
		[EditorCondition("useSelectedData", true)]
		public EffectCast selectedDataCast = EffectCast.Add;
		
		/// <summary>
		/// Hidden for Remove, since only the add paths build a custom cast from the stored
		/// duration.
		/// </summary>
		[EditorHelp("Use Stored Duration", "Use the current duration of the stored status effect when adding it to a combatant.")]
		[EditorCondition("selectedDataCast", EffectCast.Remove)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool selectedDataDuration = false;
		
		/// <summary>
		/// Passed to both Add and Remove on the selected-data path.
		/// </summary>
		[EditorHelp("Force", "The status effect change is forced and ignores the target's status effect immunities." +
			"\nThe hit chance is still used.", "")]
		public bool selectedDataForce = false;
		
		/// <summary>
		/// Starts with one entry, and GetNodeDetails reads effect[0] in list mode.
		/// </summary>
		[EditorArray("Add Status Effect Change", "Add a status effect change to the list.", "",
			"Remove", "Remove this status effect change from the list.", "",
			noRemoveCount=1, isCopy=true, isMove=true,
			foldout=true, foldoutText=new string[]{"Status Effect Change", "Define the status effect and the change that will be made.", ""})]
		[EditorElseCondition]
		[EditorEndCondition]
		public StatusEffectChange[] effect = new StatusEffectChange[]{new StatusEffectChange()};

		/* methods */
		
		public override void SetData (DataObject data)
		{
			// The regular fields are loaded first, so the legacy keys below can override the
			// loaded scope.
			base.SetData (data);
			// The scope changes only when the legacy wholeGroup key is present; otherwise the
			// loaded scope stays.
			if (data.Contains<bool>("wholeGroup") == true)
			{
				bool whole_group = false;
				data.Get("wholeGroup", ref whole_group);
				if (whole_group == true)
				{
					// The flag is reset and reused for onlyBattle, e.g. wholeGroup true with
					// onlyBattle true gives Battle, and with onlyBattle false gives Group.
					whole_group = false;
					data.Get("onlyBattle", ref whole_group);
					this.combatantScope = (whole_group == true ? MenuCombatantScope.Battle : MenuCombatantScope.Group);
				}
			}
		}
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute (Schematic schematic)
		{
			// Null unless a separate user is enabled; later calls fall back to the target or the
			// stored effect's user when this is null.
			Combatant user = (this.useSeparateUser == true ? this.userObject.GetCombatant(schematic) : null);
			// Targets are resolved before the branch because both paths iterate them.
			List<Combatant> targets = this.usedObject.GetCombatants(schematic);
			if (this.useSelectedData == true)
			{
				List<StatusEffect> effects = this.selectedData.GetSelectedData(schematic, SelectedDataHelper.Get<StatusEffect>);
				// With no stored effects nothing is changed, but the node still finishes.
				if (effects.Count > 0)
				{
					for (int i = 0; i < targets.Count; i++)
					{
						if (targets[i] != null)
						{
							// Current acts on the target itself; any other scope acts on the group
							// members returned for that scope instead.
							if (this.combatantScope == MenuCombatantScope.Current)
							{
								this.ChangeSelectedData(schematic, user, targets[i], effects);
							}
							else
							{
								// Members are collected per target, so two selected targets in the
								// same group apply the changes to shared members twice.
								List<Combatant> members = new List<Combatant>();
								targets[i].Group.GetMembers(this.combatantScope, ref members);
								for (int j = 0; j < members.Count; j++)
								{
									this.ChangeSelectedData(schematic, user, members[j], effects);
								}
							}
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < targets.Count; i++)
				{
					if (targets[i] != null)
					{
						if (this.combatantScope == MenuCombatantScope.Current)
						{
							// Without a separate user each target is also the user, so it casts
							// the change on itself.
							this.Change(schematic, (user != null ? user : targets[i]), targets[i]);
						}
						else
						{
							List<Combatant> members = new List<Combatant>();
							targets[i].Group.GetMembers(this.combatantScope, ref members);
							for (int j = 0; j < members.Count; j++)
							{
								// The fallback user is each member, not the selected target.
								this.Change(schematic, (user != null ? user : members[j]), members[j]);
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Applies every configured change in array order, with the schematic's variables and
		/// selected data as context.
		/// </summary>
		private void Change (Schematic schematic, Combatant user, Combatant target)
		{
			for (int i = 0; i < this.effect.Length; i++)
			{
				this.effect[i].ChangeEffect(user, target, false, null, schematic.Variables, schematic.SelectedData);
			}
		}
		
		/// <summary>
		/// Dispatches on the cast type. Add and Toggle carry over each stored effect's variables
		/// and selected data, and use the separate user if one is set, otherwise the stored
		/// effect's original user.
		/// </summary>
		private void ChangeSelectedData (Schematic schematic, Combatant user, Combatant target, List<StatusEffect> effects)
		{
			if (this.selectedDataCast == EffectCast.Add)
			{
				for (int i = 0; i < effects.Count; i++)
				{
					if (effects[i] != null)
					{
						// A custom cast is used only with Use Stored Duration and a positive
						// remaining duration, e.g. 4.5 left gives the new effect 4.5. A duration
						// of 0 passes null, so the effect's own duration setup is used.
						target.Status.Effects.Add(effects[i].Setting, (user != null ? user : effects[i].User), (this.selectedDataDuration == true && effects[i].Duration > 0f ? new CustomEffectCast(this.selectedDataCast, effects[i]) : null), this.selectedDataForce, false, null, effects[i].Variables, effects[i].SelectedData);
					}
				}
			}
			else if (EffectCast.Remove == this.selectedDataCast)
			{
				for (int i = 0; i < effects.Count; i++)
				{
					if (effects[i] != null)
					{
						target.Status.Effects.Remove(effects[i].Setting, this.selectedDataForce, true, 1, null);
					}
				}
			}
			else if (EffectCast.Toggle == this.selectedDataCast)
			{
				for (int i = 0; i < effects.Count; i++)
				{
					if (effects[i] != null)
					{
						// Toggle decides per stored effect by whether its setting is currently
						// applied to the target.
						if (target.Status.Effects.IsApplied(effects[i].Setting) == true)
						{
							target.Status.Effects.Remove(effects[i].Setting, this.selectedDataForce, true, 1, null);
						}
						else
						{
							// Same add as the Add branch; the custom cast is created with the
							// node's cast type, which is Toggle here.
							target.Status.Effects.Add(effects[i].Setting, (user != null ? user : effects[i].User), (this.selectedDataDuration == true && effects[i].Duration > 0f ? new CustomEffectCast(this.selectedDataCast, effects[i]) : null), this.selectedDataForce, false, null, effects[i].Variables, effects[i].SelectedData);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Cast passed to Add so a re-added effect keeps the stored instance's durations. The hit
		/// check always succeeds, hit chance is 100, requirements always pass, and both duration
		/// and max duration come from the stored effect.
		/// </summary>
		private class CustomEffectCast : IStatusEffectCast
		{
			private StatusEffect effect;
			
			private EffectCast castType = EffectCast.Add;
			
			public CustomEffectCast (EffectCast castType, StatusEffect effect)
			{
				this.castType = castType;
				
				this.effect = effect;
			}
			
			public EffectCast CastType {get {return this.castType;}}
			
			public bool OwnHitChance {get {return false;}}
			
			public bool OwnDuration {get {return true;}}
			
			public bool CheckHit (Combatant user, Combatant target)
			{
				return true;
			}
			
			public bool CheckRequirements (Combatant user, Combatant target, VariableHandler handler, SelectedDataHandler selectedData)
			{
				return true;
			}
			
			/// <summary>
			/// Reads the stored effect when called, not when constructed, so it returns the stored
			/// instance's current duration.
			/// </summary>
			public float GetDuration (IDataCall call)
			{
				return this.effect.Duration;
			}
			
			public float GetHitChance (Combatant user, Combatant target)
			{
				return 100f;
			}
			
			public bool OtherMaxDuration {get {return true;}}
			
			/// <summary>
			/// Paired with OtherMaxDuration returning true, so the stored maximum is used instead
			/// of the setting's.
			/// </summary>
			public float GetMaxDuration (IDataCall call)
			{
				return this.effect.DurationMax;
			}
		}
		
		public override string GetNodeDetails ()
		{
			if (this.useSelectedData == true)
			{
				// Selected-data summary: combatant, cast type and the selected data.
				return this.usedObject.ToString() + ": " + this.selectedDataCast + " " + this.selectedData.ToString();
			}
			else
			{
				// List summary joins all configured changes with commas.
				string details = this.usedObject.ToString() + ": " + this.effect[0].ToString();
				for (int i = 1; i < this.effect.Length; ++i)
				{
					details += ", " + this.effect[i].ToString();
				}
				return details;
			}
		}
	}
}
