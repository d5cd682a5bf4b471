/*
 * Schematic nodes that build, filter and sort lists of combatants and shortcuts held in a
 * schematic's selected data. SelectCombatantNode and SelectCombatantObjectsNode gather combatants,
 * either from a chosen object or from searches around users, and write them through a
 * SelectedDataChange. The filter and sort nodes evaluate one key, read every handler of a
 * SelectedData under it, rewrite its combatant or shortcut list and set it back. These three nodes
 * return the handler list they got from GetHandlers to Maki.Pooling afterwards. Every Execute ends
 * with schematic.NodeFinished(next), so the schematic moves on whether or not anything was found.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node that selects combatants.
	/// </summary>
	[EditorHelp(
		"Select Combatant",
		"Uses combatants as selected data.",
		""
		)]
	[NodeInfo("Value/Selected Data", "Combatant/Combatant")]
	public class SelectCombatantNode :
		BaseSchematicNode
	{
		// STATIC METHODS (none)
        
		// FIELDS
		[EditorSeparator]
		[EditorTitleLabel("User Combatant")]
		[EditorCondition("isEnemy", Consider.Ignore)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection enemyObject;
		
		/// <summary>
		/// Used only when useRequirements is on. In the all-combatants path FilterList prunes a
		/// whole list, while the first-combatant path calls Check on one combatant at a time.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public CombatantGeneralConditionSettings conditions;
		
		/// <summary>
		/// Decides how the results are written. Its Clear change type makes Execute skip every
		/// combatant lookup.
		/// </summary>
		[EditorFoldout(
			"Selected Data Settings",
			"Define which selected data will be changed.",
			""
		)]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
            new SelectedDataChange<SchematicObjectSelection>();
		
		/// <summary>
		/// When false, Execute stops at the first non-null combatant of usedObject that passes the
		/// requirements, so only that one combatant is passed to selectCombatant.
		/// </summary>
		[EditorHelp(
			"Use All Combatants",
			"The list of all combatants will be set as selected data.\n" +
			"If disabled, only the first available combatant will be set as selected data.",
			""
		)]
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool allCombatants = false;
		
		/// <summary>
		/// Any scope other than Current makes Execute expand every used combatant into its group
		/// members through Group.GetMembers before filtering.
		/// </summary>
		[EditorHelp(
			"Combatant Scope",
			"Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n" +
			"- Battle: The members of the combatant's battle group.\n" +
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve " +
			"(same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve " +
			"(same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing" +
			" battle members, followed by battle reserve and finally the rest of the members.",
			""
		)]
		[EditorCondition("allCombatants", true)]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		
		/// <summary>
		/// Read only in the group-scope path, where it picks one member of the combined, already
		/// filtered group list.
		/// </summary>
		[EditorHelp(
			"Use Random",
			"Use a random combatant from the group.",
			""
		)]
		[EditorCondition("combatantScope", MenuCombatantScope.Current)]
		[EditorElseCondition]
		[EditorEndCondition(2)]
		public bool useRandom = false;
		
		/// <summary>
		/// Called once per chosen combatant and adds whatever it derives from that combatant to the
		/// shared result list.
		/// </summary>
		[EditorSeparator]
		public SelectCombatantSettings<SchematicObjectSelection> selectCombatant =
			new SelectCombatantSettings<SchematicObjectSelection>();
		
		/// <summary>
		/// Source of the starting combatants, and also part of the node details text.
		/// </summary>
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Gates both the condition filter and the enemy check, so with it off isEnemy has no
		/// effect even when set.
		/// </summary>
		[EditorHelp(
			"Use Requirements",
			"Check for enemy state or valid conditions, e.g. combatant status or variable conditions " +
			"to check if a combatant will be used.\n" +
			"The requirements are only checked for the combatant itself, not e.g. the combatant's last targets.",
			""
		)]
		[EditorFoldout(
			"Filter Settings",
			"Optionally filter the used combatants by checking for enemies or valid conditions, " +
			"e.g. combatant status or variable conditions.",
			""
		)]
		public bool useRequirements = false;
		
		/// <summary>
		/// Applied to the results after selection against enemyObject's combatant: Yes keeps only
		/// its enemies, No keeps only non-enemies.
		/// </summary>
		[EditorHelp(
			"Is Enemy",
			"Select if the combatants are enemies of the user:\n" +
			"- Yes: The combatants are enemies.\n" +
			"- No: The combatants are allies.\n" +
			"- Ignore: Ignores the faction standings.",
			""
		)]
		[EditorCondition("useRequirements", true)]
		public Consider isEnemy = Consider.Ignore;
		
		// PROPERTIES
		/// <summary>
		/// Gets the node editor color.
		/// </summary>
		/// <value>The node editor color.</value>
		public override Color EditorColor
		{
			get
			{
				// Same value node color as the other nodes in this file.
				return Maki.EditorSettings.valueNodeColor;
			}
		}
		
		// METHODS
		public override void Execute(Schematic schematic)
		{
			// Clearing needs no combatants, so the change is applied with null and all lookup is
			// skipped.
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic);
			}
			else
			{
				// tmpList collects the final results; later steps only add to it, except the enemy
				// check, which removes from it.
				List<Combatant> tmpList = new List<Combatant>();
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				Combatant enemyUser = null;
				// The enemy user is resolved only when the enemy check can apply; otherwise it
				// stays null and the removal loop below is skipped.
				if(this.useRequirements && Consider.Ignore != this.isEnemy && this.enemyObject != null)
				{
					enemyUser = this.enemyObject.GetCombatant(schematic);
				}
				
				if(this.allCombatants)
				{
					// With the Current scope the used combatants themselves are the candidates, so
					// the filter runs directly on the list returned by usedObject.
					if(MenuCombatantScope.Current == this.combatantScope)
					{
						if(this.useRequirements)
						{
							this.conditions.FilterList(combatants);
						}
						for(int i = 0; i < combatants.Count; i++)
						{
							this.selectCombatant.Get(schematic, combatants[i], tmpList);
						}
					}
					else
					{
						// Collects the scope members of every used combatant into this one list,
						// which is then filtered and used as a whole.
						List<Combatant> combatantList = new List<Combatant>();
						for(int i = 0; i < combatants.Count; i++)
						{
							combatants[i].Group.GetMembers(this.combatantScope, ref combatantList);
						}
						
						if(this.useRequirements)
						{
							this.conditions.FilterList(combatantList);
						}
						
						if(this.useRandom)
						{
							// Guards the random pick against an empty list; one member is chosen
							// by the index from UnityWrapper.Range(0, Count).
							if(combatantList.Count > 0)
							{
								this.selectCombatant.Get(schematic,
									combatantList[UnityWrapper.Range(0, combatantList.Count)], tmpList);
							}
						}
						else
						{
							for(int i = 0; i < combatantList.Count; i++)
							{
								this.selectCombatant.Get(schematic, combatantList[i], tmpList);
							}
						}
					}
				}
				else
				{
					// Scans for the first non-null combatant that meets the requirements; failing
					// ones are skipped with continue, and break ends the scan after the first hit.
					for(int i = 0; i < combatants.Count; i++)
					{
						if(null != combatants[i])
						{
							if(this.useRequirements)
							{
								if(!this.conditions.Check(combatants[i]))
								{
									continue;
								}
							}
							this.selectCombatant.Get(schematic, combatants[i], tmpList);
							break;
						}
					}
				}
				
				// An entry is removed when its IsEnemy result equals (isEnemy == No). Example:
				// with Yes, a non-enemy gives false == false and is removed; with No, an enemy
				// gives true == true and is removed. The i-- keeps the index on the element that
				// shifted into the freed slot.
				if(tmpList.Count > 0 && null != enemyUser)
				{
					for(int i = 0; i < tmpList.Count; i++)
					{
						if(tmpList[i].IsEnemy(enemyUser) == (Consider.No == this.isEnemy))
						{
							tmpList.RemoveAt(i--);
						}
					}
				}
				
				// A single result is stored as one object and several as a list. With zero results
				// dataChange is never called, so the existing selected data stays as it was.
				if(tmpList.Count == 1)
				{
					this.dataChange.Change(tmpList[0], schematic);
				}
				else
				if(tmpList.Count > 1)
				{
					this.dataChange.Change(tmpList, schematic);
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// Joins the change text with, unless clearing, the used object and " (all)" when
			// allCombatants is set.
			return this.dataChange +
				(this.dataChange.IsClear ? "" : " " + this.usedObject +
					(this.allCombatants ? " (all)" : ""));
		}
	}
	
	/// <summary>
	/// Schematic node that selects combatant objects.
	/// </summary>
	[EditorHelp(
		"Select Combatant Objects",
		"Searches spawned combatants and stores them or their game objects in selected data.\n" +
		"Optionally search for combatants within a defined range of a user/position, check for status conditions, etc.",
		""
		)]
	[NodeInfo("Value/Selected Data", "Combatant/Combatant")]
	public class SelectCombatantObjectsNode :
		BaseSchematicNode
	{
		// STATIC METHODS (none)
        
		// FIELDS
		[EditorAutoInit]
		public RangeValue range;
		
		/// <summary>
		/// Read only when both checkRange and checkPosition are on; in every other case Execute
		/// uses Vector3.zero in its place.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Search Position")]
		[EditorCondition("checkPosition", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> position;
		
		/// <summary>
		/// Chooses between the two output branches of Execute: a deduplicated combatant list that
		/// is sorted once, or a pooled game object list that is sorted per user.
		/// </summary>
		[EditorHelp(
			"Store Combatants",
			"Store the combatants instead of their game objects into selected data.")]
		[EditorFoldout(
			"Selected Data Settings",
			"Define which selected data will be changed.",
			""
		)]
		public bool storeCombatants = false;
		
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
            new SelectedDataChange<SchematicObjectSelection>();
		
		/// <summary>
		/// Combatants around which the search runs; userNeeded decides whether all of them or just
		/// one is used.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("User Combatant")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		
		[EditorHelp(
			"Needed", "Either all or only one of the combatants will be used.", ""
		)]
		public Needed userNeeded = Needed.One;
		
		[EditorHelp(
			"Check Range",
			"Only search within a defined range of the user or a position.",
			""
		)]
		[EditorSeparator]
		[EditorTitleLabel("Range Settings")]
		public bool checkRange = false;
		
		[EditorHelp(
			"From Position",
			"Check the range from a defined position.\n" +
			"If disabled, the range will be checked from the user's position.",
			""
		)]
		[EditorCondition("checkRange", true)]
		public bool checkPosition = false;
		
		[EditorSeparator]
		[EditorTitleLabel("Sorting")]
		[EditorHelp("Distance Sort",
			"Sort the found combatants by distance from the user (or defined position).\n" +
			"The nearest combatant will be the first in the list."
		)]
		public bool distanceSort = false;
		
		/// <summary>
		/// Keeps only index 0 after sorting, which is the farthest entry when sortInvertOrder
		/// reverses the sorter.
		/// </summary>
		[EditorHelp(
			"Only Nearest/Farthest",
			"Only store the nearest combatant into selected data.\n" +
			"When using 'Invert Order', the farthest combatant is stored into selected data."
		)]
		[EditorCondition("distanceSort", true)]
		public bool distanceOnlyNearest = false;
		
		[EditorHelp("Invert Order",
			"Invert the sort order, i.e. the farthest combatant will be the first in the list.")]
		public bool sortInvertOrder = false;
		
		[EditorHelp("Ignore Distance",
			"Enable the axes that will be ignored for the distance check.")]
		[EditorEndCondition]
		public AxisBool sortIgnoreDistance = new AxisBool();
		
		/// <summary>
		/// Performs the actual lookup, either from a position with the user or from the user alone.
		/// It receives the range, or null when checkRange is off.
		/// </summary>
		[EditorSeparator]
		[EditorEndCondition]
		public SearchCombatantSettings search = new SearchCombatantSettings();
		
		// PROPERTIES
		/// <summary>
		/// Gets the node editor color.
		/// </summary>
		/// <value>The node editor color.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
		
		// METHODS
		public override void Execute(Schematic schematic)
		{
			// Clear skips the search entirely.
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic);
			}
			else
			{
				List<Combatant> userList = null;
				
				// userList stays null when userNeeded is neither All nor One; then nothing is
				// searched and the selected data is not changed.
				if(Needed.All == this.userNeeded)
				{
					userList = this.userObject.GetCombatants(schematic);
				}
				else
				if(Needed.One == this.userNeeded)
				{
					userList = new List<Combatant>();
					
					// With One, a missing user leaves an empty list. The loops below then do
					// nothing, but an empty list is still written.
					Combatant user = this.userObject.GetCombatant(schematic);
					if(null != user)
					{
						userList.Add(user);
					}
				}
				
				if(null != userList)
				{
					// Computed only when searching from a position; otherwise it is Vector3.zero,
					// which the sorting below may still use as a fallback center.
					Vector3 position = (this.checkRange && this.checkPosition ?
						this.position.GetValue(schematic) : Vector3.zero);
					
					if(this.storeCombatants)
					{
						List<Combatant> tempList = new List<Combatant>();
						for(int i = 0; i < userList.Count; i++)
						{
							if(null != userList[i])
							{
								// With checkPosition the search is centered on the position but
								// still gets the user. The range argument is null whenever range
								// checking is off.
								List<Combatant> list = (this.checkRange && this.checkPosition ?
									this.search.Search(position, userList[i], (this.checkRange ? this.range : null)) :
									this.search.Search(
										userList[i], (this.checkRange ? this.range : null)));
								for(int j = 0; j < list.Count; j++)
								{
									// Combatants without a game object are skipped, and each
									// combatant is added only once even when several users find
									// it.
									if(null != list[j] && null != list[j].GameObject &&
										!tempList.Contains(list[j]))
									{
										tempList.Add(list[j]);
									}
								}
							}
						}
						
						// The merged list is sorted once. Without a search position the center is
						// the first user that has a game object; if no user has one, Vector3.zero
						// is used.
						if(this.distanceSort)
						{
							Vector3 sortPosition = position;
							if(!(this.checkRange && this.checkPosition))
							{
								for(int i = 0; i < userList.Count; i++)
								{
									if(null != userList[i] && null != userList[i].GameObject)
									{
										sortPosition = userList[i].GameObject.transform.position;
										break;
									}
								}
							}
							tempList.Sort(
								new CombatantPositionDistanceSorter(sortPosition,
									this.sortIgnoreDistance, this.sortInvertOrder)
							);
						}
						
						// Only-nearest needs a non-empty sorted list; otherwise the whole list is
						// written, even when it is empty.
						if(this.distanceSort && this.distanceOnlyNearest && tempList.Count > 0)
						{
							//set only first
							this.dataChange.Change(tempList[0], schematic);
						}
						else
						{
							this.dataChange.Change(tempList, schematic);
						}
					}
					else
					{
						// Game object list borrowed from the pool; it is returned after the change
						// below.
						List<GameObject> tempList = Maki.Pooling.GameObjectLists.Get();
						for(int i = 0; i < userList.Count; i++)
						{
							if(null != userList[i])
							{
								List<Combatant> list = (this.checkRange && this.checkPosition ?
									this.search.Search(position, userList[i], (this.checkRange ? this.range : null)) :
									this.search.Search(
										userList[i], (this.checkRange ? this.range : null)));
								
								// Each user's own results are sorted around that user, or around
								// the search position or Vector3.zero when needed, before merging.
								// The output is therefore ordered in per-user blocks, e.g. users A
								// and B give A's nearest-first entries followed by B's new ones.
								if(this.distanceSort)
								{
									list.Sort(
										new CombatantPositionDistanceSorter(
											(this.checkRange && this.checkPosition) || null == userList[i].GameObject ?
												position : userList[i].GameObject.transform.position,
											this.sortIgnoreDistance, this.sortInvertOrder)
									);
								}
								
								for(int j = 0; j < list.Count; j++)
								{
									// Duplicates are detected by game object, so a combatant found
									// again by a later user keeps the place it got from the first
									// user.
									if(null != list[j] && null != list[j].GameObject &&
										!tempList.Contains(list[j].GameObject))
									{
										tempList.Add(list[j].GameObject);
									}
								}
							}
						}
						
						// With several users, index 0 is the nearest of the first user's results,
						// not of all the results.
						if(this.distanceSort && this.distanceOnlyNearest && tempList.Count > 0)
						{
							//set only first
							this.dataChange.Change(tempList[0], schematic);
						}
						else
						{
							this.dataChange.Change(tempList, schematic);
						}
						
						// The list goes back to the pool after the change, so it must not be
						// touched later in this method.
						Maki.Pooling.GameObjectLists.Add(tempList);
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.dataChange.ToString();
		}
	}
	
	/// <summary>
	/// Schematic node that filters combatants from from selected data.
	/// </summary>
	[EditorHelp(
		"Filter Selected Combatants",
		"Filters combatants stored in selected data and only keeps combatants matching the " +
		"defined conditions.\n" +
		"E.g. check for being an enemy of another combatant, distance to a position, waiting " +
		"for or performing an action and various other conditions.\n" +
		"Other data (e.g. game objects or variable handlers) will be removed.",
		""
		)]
	[NodeInfo("Value/Selected Data", "Combatant/Combatant")]
	public class FilterSelectedCombatantsNode :
		BaseSchematicNode
	{
		// STATIC METHODS (none)
        
		// FIELDS
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorTitleLabel("User Combatant")]
		[EditorCondition("isEnemy", Consider.Ignore)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection enemyObject;
		
		/// <summary>
		/// Evaluated by Filter through RangeValue.Check, using the rangeCheck mode, the search
		/// position and each combatant's game object.
		/// </summary>
		[EditorElseCondition]
		[EditorAutoInit]
		public RangeValue range;
		
		/// <summary>
		/// Evaluated once per Execute, and only when rangeCheck is not None.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Search Position")]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> position;
		
		/// <summary>
		/// Supplies both the key and the handlers; Execute evaluates the key once and applies it to
		/// every handler.
		/// </summary>
		[EditorFoldout(
			"Selected Data Settings",
			"Define which selected data will be changed.\n" +
			"Please note that anything that isn't a combatant will be removed from the selected data.",
			""
		)]
		[EditorEndFoldout]
		public SelectedData<SchematicObjectSelection> selectedData =
			new SelectedData<SchematicObjectSelection>();
		
		/// <summary>
		/// With Yes or No, each combatant is compared to enemyObject's combatant. If that combatant
		/// is not found, every combatant in the data is removed.
		/// </summary>
		[EditorHelp(
			"Is Enemy",
			"Select if the combatants are enemies of the user:\n" +
			"- Yes: The combatants are enemies.\n" +
			"- No: The combatants are allies.\n" +
			"- Ignore: Ignores the faction standings.",
			""
		)]
		[EditorFoldout(
			"Enemy Check",
			"Filter based on the combatant's relation to another combatant (enemy or ally).",
			""
		)]
		public Consider isEnemy = Consider.Ignore;
		
		[EditorHelp(
			"Check Range",
			"Check the combatant's distance to a defined position:\n" +
			"- None: Don't check the distance.\n" +
			"- In Range: The combatant must be within a defined range (i.e. range - threshold).\n" +
			"- Out Of Range: The combatant must be outside a defined range (i.e. range + threshold).",
			""
		)]
		[EditorFoldout(
			"Range Check",
			"Filter based on the combatant's distance to a defined position.\n" +
			"Checking for range will remove not spawned combatants.",
			""
		)]
		public RangeCheckType rangeCheck = RangeCheckType.None;
		
		[EditorFoldout(
			"Action Checks",
			"Filter based on battle actions being currently performed or waiting to be " +
			"performed by the combatant.",
			""
		)]
		[EditorEndFoldout]
		public ActionCheckSettings actions = new ActionCheckSettings();
		
		[EditorFoldout(
			"Conditions",
			"Filter based on various conditions, e.g. status or variable conditions.",
			""
		)]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions =
			new CombatantGeneralConditionSettings();
		
		// CONSTRUCTORS (none)
		
		// METHODS
		public override void Execute(Schematic schematic)
		{
			// Neither the enemy user nor the position is resolved unless its check is active.
			Combatant enemyUser = (Consider.Ignore == this.isEnemy ? null :
				this.enemyObject.GetCombatant(schematic));
			Vector3 position = (RangeCheckType.None != this.rangeCheck ?
				this.position.GetValue(schematic) : Vector3.zero);
			
			// The handlers arrive in a pooled list, which is handed back once every handler has
			// been filtered.
			string tmpKey = this.selectedData.key.GetValue(schematic);
			List<SelectedDataHandler> list = this.selectedData.GetHandlers(schematic);
			for(int i = 0; i < list.Count; i++)
			{
				if(null != list[i])
				{
					this.Filter(tmpKey, list[i], schematic, enemyUser, position);
				}
			}
			Maki.Pooling.SelectedDataHandlerLists.Add(list);
			
			schematic.NodeFinished(this.next);
		}
		
		private void Filter(string tmpKey, SelectedDataHandler dataHandler, Schematic schematic,
			Combatant user, Vector3 position)
		{
			// Only the combatants found under the key are filtered. With none found, the handler
			// is not changed at all.
			List<Combatant> combatants = ORKSelectedDataHelper.GetCombatants(
				dataHandler.Get(tmpKey));
			if(combatants.Count > 0)
			{
				for(int i = 0; i < combatants.Count; i++)
				{
					if(null != combatants[i])
					{
						// The enemy check passes on Ignore. Otherwise the user must exist, and the
						// combatant must be an enemy for Yes or a non-enemy for No. Example: with
						// No and IsEnemy true, !(true ? true : …) is false, so the combatant is
						// removed.
						if(Consider.Ignore == this.isEnemy ||
							(null != user && !(combatants[i].IsEnemy(user) ?
								Consider.No == this.isEnemy : this.isEnemy == Consider.Yes)))
						{
							//is enemy check
							if(RangeCheckType.None == this.rangeCheck ||
								(null != combatants[i].GameObject &&
									this.range.Check(this.rangeCheck, position,
									combatants[i].GameObject, schematic)))
							{
								//range check
								if(this.actions.Check(combatants[i]))
								{
									// Check runs only when conditions.Has is true; otherwise this
									// step passes.
									if(!this.conditions.Has || this.conditions.Check(combatants[i]))
									{
										//status check & generic conditions
										continue;
									}
								}
							}
						}
					}
					// Reached by a null combatant or by any failed check, since only a full pass
					// continues. The i-- revisits the index that now holds the next combatant.
					combatants.RemoveAt(i--);
				}
				
				// Set replaces the data under the key with the filtered list, even when every
				// combatant was removed.
				dataHandler.Change(tmpKey, combatants, ListChangeType.Set);
			}
		}

		public override string GetNodeDetails()
		{
			return this.selectedData.ToString();
		}
		
		/// <summary>
		/// Gets the node editor color.
		/// </summary>
		/// <value>The node editor color.</value>
		public override Color EditorColor
        {
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
	
	/// <summary>
	/// Schematic node that sorts combatants from from selected data.
	/// </summary>
	[EditorHelp(
		"Sort Selected Combatants",
		"Sort combatants stored in selected data by defined metrics, e.g. by distance to a " +
		"position or a status value.",
		""
		)]
	[NodeInfo("Value/Selected Data", "Combatant/Combatant")]
	public class SortSelectedCombatantsNode :
		BaseSchematicNode
	{
		// STATIC METHODS (none)
        
		// FIELDS
		[EditorFoldout(
			"Selected Data Settings",
			"Define which selected data will be changed.\n" +
			"Please note that anything that isn't a combatant will be removed from the selected data.",
			""
		)]
		[EditorEndFoldout]
		public SelectedData<SchematicObjectSelection> selectedData =
			new SelectedData<SchematicObjectSelection>();
		
		[EditorFoldout(
			"Sorting",
			"Define how the combatants will be sorted.",
			""
		)]
		[EditorEndFoldout]
		public CombatantSortingSettings<SchematicObjectSelection> sorting =
			new CombatantSortingSettings<SchematicObjectSelection>();
		
		// CONSTRUCTORS (none)
		// METHODS
		public override void Execute(Schematic schematic)
		{
			// The key is evaluated once, and the pooled handler list is handed back after every
			// handler has been sorted.
			string tmpKey = this.selectedData.key.GetValue(schematic);
			List<SelectedDataHandler> list = this.selectedData.GetHandlers(schematic);
			for(int i = 0; i < list.Count; i++)
			{
				if(null != list[i])
				{
					this.Sort(tmpKey, list[i], schematic);
				}
			}
			Maki.Pooling.SelectedDataHandlerLists.Add(list);
			
			schematic.NodeFinished(this.next);
		}
		
		private void Sort(string tmpKey, SelectedDataHandler dataHandler, Schematic schematic)
		{
			// Only combatants are in this list, so writing it back keeps only combatants. With no
			// combatants found, the handler is left as it is.
			List<Combatant> combatants = ORKSelectedDataHelper.GetCombatants(
				dataHandler.Get(tmpKey));
			if(combatants.Count > 0)
			{
				// Sorts the list in place through the configured settings before Set writes it
				// back under the key.
				this.sorting.settings.Sort(combatants, schematic);
				dataHandler.Change(tmpKey, combatants, ListChangeType.Set);
			}
		}
		
		public override string GetNodeDetails()
		{
			// Details show the selected data followed by the sorting text.
			return this.selectedData + ": " + this.sorting;
		}
		
		/// <summary>
		/// Gets the node editor color.
		/// </summary>
		/// <value>The node editor color.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
	
	/// <summary>
	/// Schematic node that sorts shortcuts from from selected data.
	/// </summary>
	[EditorHelp(
		"Sort Selected Shortcuts",
		"Sort shortcuts stored in selected data by defined metrics, e.g. by name, ID or type ID.\n" +
		"Shortcuts are things like abilities, items, equipment and other inventory content.",
		""
		)]
	[NodeInfo("Value/Selected Data", "Combatant/Shortcut")]
	public class SortSelectedShortcutsNode :
		BaseSchematicNode
	{
		// STATIC METHODS (none)
        
		// FIELDS
		[EditorFoldout(
			"Selected Data Settings",
			"Define which selected data will be changed.\n" +
			"Please note that anything that isn't a shortcut will be removed from the selected data.",
			""
		)]
		[EditorEndFoldout]
		public SelectedData<SchematicObjectSelection> selectedData =
			new SelectedData<SchematicObjectSelection>();
		
		[EditorFoldout(
			"Sorting",
			"Define how the shortcuts will be sorted.",
			""
		)]
		public AdvancedContentSorter sorting = new AdvancedContentSorter();
		
		/// <summary>
		/// Passed to the sorter as its user; resolved once per Execute and may be null if no
		/// combatant is found.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Sorting User (Combatant)")]
		[EditorLabel("Used for price and status value bonus sorting.")]
		[EditorEndFoldout]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		// CONSTRUCTORS (none)
		// METHODS
		public override void Execute(Schematic schematic)
		{
			// The user is resolved before the handlers, so every handler is sorted for the same
			// combatant.
			Combatant user = this.usedObject.GetCombatant(schematic);
			string tmpKey = this.selectedData.key.GetValue(schematic);
			List<SelectedDataHandler> list = this.selectedData.GetHandlers(schematic);
			for(int i = 0; i < list.Count; i++)
			{
				if(null != list[i])
				{
					this.Sort(user, tmpKey, list[i], schematic);
				}
			}
			Maki.Pooling.SelectedDataHandlerLists.Add(list);
			
			schematic.NodeFinished(this.next);
		}
		
		private void Sort(Combatant user, string tmpKey, SelectedDataHandler dataHandler, Schematic schematic)
		{
			// Shortcuts are taken from the data under the key; an empty result leaves the handler
			// unchanged.
			List<IShortcut> shortcuts = ORKSelectedDataHelper.GetShortcuts(
				dataHandler.Get(tmpKey));
			if(shortcuts.Count > 0)
			{
				// Sort takes the list by ref, so the list written back is whatever the sorter
				// leaves in shortcuts.
				this.sorting.Sort(user, ref shortcuts);
				dataHandler.Change(tmpKey, shortcuts, ListChangeType.Set);
			}
		}
		
		public override string GetNodeDetails()
		{
			// Details show the selected data followed by the sorter text.
			return this.selectedData + ": " + this.sorting;
		}
		
		/// <summary>
		/// Gets the node editor color.
		/// </summary>
		/// <value>The node editor color.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
