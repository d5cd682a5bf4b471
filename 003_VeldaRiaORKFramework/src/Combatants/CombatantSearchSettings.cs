using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Searches combatants in the scene (by enemy, death and battle state, conditions and range).
	/// </summary>
	public class SearchCombatantSettings : BaseData
	{
		/// <summary>
		/// Adds the player group.
		/// </summary>
		[EditorHelp("Add Player Group", "The members of the player's group are found too.", "")]
		public bool addPlayerGroup = false;

		/// <summary>
		/// The enemy state of found combatants (to the user).
		/// </summary>
		[EditorHelp("Is Enemy", "The found combatants must (or mustn't) be enemies of the user.", "")]
		public Consider isEnemy = Consider.Yes;

		/// <summary>
		/// The death state of found combatants.
		/// </summary>
		[EditorHelp("Is Dead", "The found combatants must (or mustn't) be dead.", "")]
		public Consider isDead = Consider.No;

		/// <summary>
		/// The battle state of found combatants.
		/// </summary>
		[EditorHelp("In Battle", "The found combatants must (or mustn't) be in battle.", "")]
		public Consider inBattle = Consider.Ignore;

		/// <summary>
		/// The conditions found combatants must meet.
		/// </summary>
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		/// <summary>
		/// Creates new search settings.
		/// </summary>
		public SearchCombatantSettings()
		{
		}

		/// <summary>
		/// Searches the combatants around the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="range">The range around the user, null for no limit.</param>
		public virtual List<Combatant> Search(Combatant user, IRange range)
		{
			List<Combatant> list = ORK.Game.Combatants.Get(user, this.addPlayerGroup, range,
				this.isEnemy, this.isDead, this.inBattle, null);
			this.conditions.FilterList(list);
			return list;
		}

		/// <summary>
		/// Searches the combatants around a position.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="user">The user (for the enemy state).</param>
		/// <param name="range">The range around the position, null for no limit.</param>
		public virtual List<Combatant> Search(Vector3 position, Combatant user, IRange range)
		{
			List<Combatant> list = this.Search(user, null);
			if (range != null && !range.IsInfinity)
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].GameObject == null || !range.InRange(position, list[i].GameObject))
					{
						list.RemoveAt(i);
					}
				}
			}
			return list;
		}
	}

	/// <summary>
	/// What combatants are sorted by.
	/// </summary>
	public enum CombatantSortType { None, Name, Level, StatusValue, Distance }

	/// <summary>
	/// The sorting of a combatant list.
	/// </summary>
	public class CombatantSortingSettings<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The sorting.
		/// </summary>
		public CombatantSortingSettings<T>.Settings settings = new CombatantSortingSettings<T>.Settings();

		/// <summary>
		/// Creates new sorting settings.
		/// </summary>
		public CombatantSortingSettings()
		{
		}

		/// <summary>
		/// The sorting of a combatant list.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// What combatants are sorted by.
			/// </summary>
			[EditorHelp("Sort By", "Select what the combatants are sorted by:\n- None: No sorting.\n- Name: By name.\n- Level: By level.\n- Status Value: By a status value's value.\n- Distance: By distance to the user.", "")]
			public CombatantSortType sortBy = CombatantSortType.None;

			/// <summary>
			/// The status value sorted by.
			/// </summary>
			[EditorCondition("sortBy", CombatantSortType.StatusValue)]
			[EditorEndCondition]
			public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();

			/// <summary>
			/// The order is inverted.
			/// </summary>
			[EditorHelp("Invert Order", "The order is inverted (e.g. highest level first).", "")]
			public bool invertOrder = false;

			/// <summary>
			/// Creates new sorting settings.
			/// </summary>
			public Settings()
			{
			}

			/// <summary>
			/// Sorts the combatants.
			/// </summary>
			/// <param name="list">The combatants.</param>
			/// <param name="call">The call (its user is the origin of distance sorting).</param>
			public virtual void Sort(List<Combatant> list, IDataCall call)
			{
				if (CombatantSortType.Name == this.sortBy)
				{
					list.Sort(delegate(Combatant x, Combatant y)
					{
						return this.invertOrder ? y.GetName().CompareTo(x.GetName()) : x.GetName().CompareTo(y.GetName());
					});
				}
				else if (CombatantSortType.Level == this.sortBy)
				{
					list.Sort(delegate(Combatant x, Combatant y)
					{
						return this.invertOrder ? y.Status.Level.CompareTo(x.Status.Level) : x.Status.Level.CompareTo(y.Status.Level);
					});
				}
				else if (CombatantSortType.StatusValue == this.sortBy && this.statusValue.StoredAsset != null)
				{
					list.Sort(new StatusValueSorter(this.statusValue.StoredAsset.Settings, StatusValueGetValue.CurrentValue, this.invertOrder));
				}
				else if (CombatantSortType.Distance == this.sortBy && call != null && call.User is Combatant)
				{
					list.Sort(new CombatantDistanceSorter((Combatant)call.User, false, false, this.invertOrder));
				}
			}
		}
	}

	/// <summary>
	/// Mounts a game object to another (e.g. an effect prefab to a combatant).
	/// </summary>
	public class MountSettings : BaseData
	{
		/// <summary>
		/// Mounts the object (else it's only placed at the target).
		/// </summary>
		[EditorHelp("Mount", "The object is mounted to the target (it becomes its child).\nIf disabled, it's only placed at the target's position.", "")]
		public bool mount = true;

		/// <summary>
		/// The path to the child of the target the object is mounted to (empty for the target).
		/// </summary>
		[EditorHelp("Child Name", "The path to the child of the target the object is mounted to.\nLeave empty to use the target.", "")]
		public string childName = "";

		/// <summary>
		/// The position offset.
		/// </summary>
		[EditorHelp("Offset", "The offset added to the position.", "")]
		public Vector3 offset = Vector3.zero;

		/// <summary>
		/// The rotation offset.
		/// </summary>
		[EditorHelp("Rotation Offset", "The rotation offset (euler angles).", "")]
		public Vector3 rotationOffset = Vector3.zero;

		/// <summary>
		/// Creates new mount settings.
		/// </summary>
		public MountSettings()
		{
		}

		/// <summary>
		/// Mounts (or places) the object at the target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="mountObject">The mounted object.</param>
		public virtual void MountTo(Transform target, Transform mountObject)
		{
			Transform parent = target;
			if (this.childName != "")
			{
				Transform child = target.Find(this.childName);
				if (child != null)
				{
					parent = child;
				}
			}
			if (this.mount)
			{
				mountObject.SetParent(parent, false);
				mountObject.localPosition = this.offset;
				mountObject.localEulerAngles = this.rotationOffset;
			}
			else
			{
				mountObject.position = parent.position + this.offset;
				mountObject.eulerAngles = parent.eulerAngles + this.rotationOffset;
			}
		}
	}

	/// <summary>
	/// Highlights combatants (e.g. targets of a selected action) by highlight types.
	/// </summary>
	public class HighlightCombatantSetting : BaseData
	{
		/// <summary>
		/// The highlights.
		/// </summary>
		[EditorArray("Add Highlight", "Adds a highlight.", "",
			"Remove", "Removes the highlight.", "", isCopy = true, isMove = true)]
		public BaseCombatantHighlightType[] highlight = new BaseCombatantHighlightType[0];

		/// <summary>
		/// Creates new highlight settings.
		/// </summary>
		public HighlightCombatantSetting()
		{
		}

		/// <summary>
		/// Highlights the target.
		/// </summary>
		/// <param name="user">The user (e.g. of the action).</param>
		/// <param name="target">The highlighted combatant.</param>
		/// <param name="shortcut">The used shortcut, can be null.</param>
		public virtual void Highlight(Combatant user, Combatant target, IShortcut shortcut)
		{
			for (int i = 0; i < this.highlight.Length; i++)
			{
				this.highlight[i].Highlight(target, user, shortcut);
			}
		}

		/// <summary>
		/// Stops highlighting the target.
		/// </summary>
		/// <param name="user">The user (e.g. of the action).</param>
		/// <param name="target">The highlighted combatant.</param>
		/// <param name="shortcut">The used shortcut, can be null.</param>
		public virtual void StopHighlight(Combatant user, Combatant target, IShortcut shortcut)
		{
			for (int i = 0; i < this.highlight.Length; i++)
			{
				this.highlight[i].StopHighlight(target, user, shortcut);
			}
		}
	}

	/// <summary>
	/// A way to highlight a combatant.
	/// </summary>
	public abstract class BaseCombatantHighlightType : BaseTypeData
	{
		/// <summary>
		/// Highlights the target.
		/// </summary>
		public abstract void Highlight(Combatant target, Combatant user, IShortcut shortcut);

		/// <summary>
		/// Stops highlighting the target.
		/// </summary>
		public abstract void StopHighlight(Combatant target, Combatant user, IShortcut shortcut);
	}

	/// <summary>
	/// Highlights a combatant with a prefab mounted to it.
	/// </summary>
	[EditorSettingInfo("Prefab", "A prefab is mounted to the highlighted combatant.")]
	public class PrefabCombatantHighlightType : BaseCombatantHighlightType
	{
		/// <summary>
		/// The prefab.
		/// </summary>
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// How the prefab is mounted.
		/// </summary>
		public MountSettings mount = new MountSettings();

		/// <summary>
		/// Creates a new prefab highlight.
		/// </summary>
		public PrefabCombatantHighlightType()
		{
		}

		/// <summary>
		/// Mounts the prefab to the target (once).
		/// </summary>
		public override void Highlight(Combatant target, Combatant user, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null && this.prefab.StoredAsset != null &&
				target.Object.GetHighlightInstance(this) == null)
			{
				GameObject instance = UnityWrapper.Instantiate(this.prefab.StoredAsset);
				this.mount.MountTo(target.GameObject.transform, instance.transform);
				target.Object.SetHighlightInstance(this, instance);
			}
		}

		/// <summary>
		/// Destroys the target's prefab.
		/// </summary>
		public override void StopHighlight(Combatant target, Combatant user, IShortcut shortcut)
		{
			if (target != null)
			{
				GameObject instance = target.Object.GetHighlightInstance(this);
				if (instance != null)
				{
					UnityEngine.Object.Destroy(instance);
					target.Object.SetHighlightInstance(this, null);
				}
			}
		}
	}
}
