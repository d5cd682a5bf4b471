using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

#if UNITY_EDITOR
using UnityEditor;
using UnityEngine;
#endif

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo ("Combatant", "Displays nearby combatants.")]
	public class CombatantNavigationBarPoint : BaseNavigationBarPoint
	{
		protected NotifyCombatant addedCallback;
		protected NotifyCombatant removedCallback;
		
		[EditorHelp ("Keep At Edge",
		             "Keep the point at the edge of the navigation bar when it's outside the display range.")]
		public bool keepAtEdge = false;
		[EditorHelp ("Use Object Content",
		             "Use the content attached to the game object (e.g. from a 'Scene Object Component').", "")]
		public bool useObjectContent = false;
        
		[EditorLimit(0)]
		[EditorSeparator]
		[EditorTitleLabel("Display Range")]
		[EditorLabel("Only combatants within this range (to the player's game object) will be displayed.")]
		public RangeValue range = new RangeValue(30);
        
		[EditorHelp ("Show Faction",
		             "Displays combatant's of a selected faction.\n" +
		             "If disabled, you have to define the allied state of combatants that will be displayed.", "")]
		[EditorSeparator]
		public bool showFaction = false;
		[EditorHelp ("Faction", "Select the faction that will be displayed.", "")]
		[EditorCondition("showFaction",true)]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
		[EditorHelp ("Combatant Type",
		             "Select which combatant's will be displayed.\n" +
		             "- Self: Members of the player group (excluding the played combatant, i.e. the leader).\n" +
		             "- Ally: Combatant's that are allied to the player.\n" +
		             "- Enemy: Combatant's that are enemies of the player.\n" +
		             "- All: All combatants.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public TargetType combatantType = TargetType.Enemy;
		
		public override bool IsFixed
		{
			get { return false; }
		}
		
		public override bool KeepAtEdge
		{
			get { return this.keepAtEdge; }
		}
		
		public override void GetObjectPoints<T>(List<T> points)
		{
			List<Combatant> combatants = null;
			if (this.showFaction == true)
			{
				if (this.faction.StoredAsset != null)
				{
					combatants = ORK.Game.Combatants.GetFactionMembers (ORK.Game.ActiveGroup.Leader, this.faction.StoredAsset.Settings,
						true, this.range, Consider.No, Consider.Ignore, null);
				}
			}
			else
			{
				if (this.combatantType == TargetType.Self)
				{
					if (ORK.Game.ActiveGroup.Leader != null)
					{
						combatants = new List<Combatant>();
						List<Combatant> group = ORK.Game.ActiveGroup.GetGroup ();

						for (int i = 0; i < group.Count; i++)
						{
							if (group[i] != null && this.range.InRange (ORK.Game.ActiveGroup.Leader.GameObject, group[i].GameObject))
							{
								combatants.Add (group[i]);
							}
						}
					}
				}
				else if (TargetType.Ally == this.combatantType)
				{
					combatants = ORK.Game.Combatants.Get (ORK.Game.ActiveGroup.Leader, false, this.range, Consider.No,
						Consider.No, Consider.Ignore, null);
				}
				else if (TargetType.Enemy == this.combatantType)
				{
					combatants = ORK.Game.Combatants.Get (ORK.Game.ActiveGroup.Leader, false, this.range, Consider.Yes,
						Consider.No, Consider.Ignore, null);
				}
				else if (TargetType.All == this.combatantType)
				{
					combatants = ORK.Game.Combatants.Get (ORK.Game.ActiveGroup.Leader, true, this.range, Consider.Ignore,
						Consider.No, Consider.Ignore, null);
				}
			}

			if (combatants != null)
			{
				combatants.Remove (ORK.Game.ActiveGroup.Leader);

				for (int i = 0; i < combatants.Count; i++)
				{
					IContent content = null;
					if (this.useObjectContent == true)
					{
						content = combatants[i];
					}
					
					points.Add (new T ()
					{
						PointObject = combatants[i],
						Content = content ?? this.content
					});
				}
			}
		}
		
		public override T CreateObjectPoint<T>(object pointObject)
		{
			Combatant combatant = pointObject as Combatant;
			if (combatant != null)
			{
				IContent content = null;
				if (this.useObjectContent == true)
				{
					content = combatant;
				}
				
				return new T ()
				{
					PointObject = combatant,
					Content = content ?? this.content
				};
			}
			
			return default(T);
		}

		public override void CheckObjectPoint (NavigationBarPoint point, float forward, HorizontalPlaneType horizontalPlane)
		{
			Combatant combatant = point.PointObject as Combatant;
			if (combatant != null && combatant.GameObject != null && this.range.InRange (Maki.Game.Player.GameObject, combatant.GameObject))
			{
				point.PositionDegree = this.offset + forward + VectorHelper.HorizontalAngle (
					Maki.Game.Player.GameObject.transform, combatant.GameObject.transform.position, horizontalPlane);
				point.IsVisible = true;
			}
			else
			{
				point.IsVisible = false;
			}
		}
		
		public override void Register(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed,
			NotifyInt reset)
		{
			if (added != null)
			{
				this.addedCallback = (Combatant combatant) =>
				{
					added (index, combatant);
				};
				ORK.Game.Combatants.Added += this.addedCallback;
			}

			if (removed != null)
			{
				this.removedCallback = (Combatant combatant) =>
				{
					removed (index, combatant);
				};
				ORK.Game.Combatants.Removed += this.removedCallback;
			}
		}
		public override void Unregister(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed,
			NotifyInt reset)
		{
			if (this.addedCallback != null)
			{
				ORK.Game.Combatants.Added -= this.addedCallback;
				this.addedCallback = null;
			}

			if (this.removedCallback != null)
			{
				ORK.Game.Combatants.Removed -= this.removedCallback;
				this.removedCallback = null;
			}
		}
	}
}
