using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class that holds a group's classes.
	/// </summary>
	public class GroupClasses : ISaveData
	{
		private Group owner;
		/// <summary>
		/// Each class appears at most once; AddClass ignores a class that is already present.
		/// </summary>
		private Dictionary<Class, GroupClass> classes = new Dictionary<Class, GroupClass>();
		public class GroupClass : ISaveData
		{
			protected int level = 1;
			public GroupClass() {}
			
			public virtual int Level
			{
				get
				{
					return this.level;
				}
				set
				{
					this.level = value;
				}
			}
			
			public virtual DataObject SaveGame()
			{
				DataObject container = new DataObject();
				container.Set("level", this.level);
				return container;
			}
			
			public virtual void LoadGame(DataObject data)
			{
				if (data != null)
				{
					data.Get("level", ref this.level);
				}
			}
		}
		
		/// <summary>
		/// Creates a new group class instance.
		/// </summary>
		/// <param name="owner">The class's owner.</param>
		public GroupClasses(Group owner)
		{
			this.owner = owner;
		}
		
		/// <summary>
		/// Clears the classes.
		/// </summary>
		public virtual void Clear()
		{
			this.classes.Clear();
		}

		/// <summary>
		/// Adds the defined class to the group.
		/// </summary>
		/// <param name="settings">The class to add.</param>
		/// <param name="level">The level of the class.</param>
		/// <param name="showNotification">True, if UI notifications should be displayed.</param>
		/// <param name="showConsole">True, if console logs should be displayed.</param>
		public virtual void AddClass(Class settings, int level, bool showNotification, bool showConsole)
		{
			// A null or existing class does nothing, so an existing class's stored level is never
			// changed by adding it again.
			if (settings!=null && this.classes.ContainsKey(settings)==false)
			{
				GroupClass gc = new GroupClass();
				gc.Level = level;
				this.classes.Add(settings, gc);
				List<Combatant> group = this.owner.GetGroup();
				for (int i = 0; i < group.Count; i++)
				{
					// Hidden members always get the class without notifications or console logs.
					if (this.owner.IsHiddenMember(group[i]))
					{
						group[i].Class.AddClassAccess(settings, level, false, false);
					}
					else
					{
						group[i].Class.AddClassAccess(settings, level, showNotification, showConsole);
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the defined class from the group.
		/// </summary>
		/// <param name="settings">The class to remove.</param>
		/// <param name="showNotification">True, if UI notifications should be displayed.</param>
		/// <param name="showConsole">True, if console logs should be displayed.</param>
		public virtual void RemoveClass(Class settings, bool showNotification, bool showConsole)
		{
			if (settings!=null && this.classes.ContainsKey(settings)==true)
			{
				// The class is removed from the group before members lose access to it.
				this.classes.Remove(settings);
				List<Combatant> group = this.owner.GetGroup();
				for (int i = 0; i < group.Count; i++)
				{
					if (this.owner.IsHiddenMember(group[i]))
					{
						group[i].Class.RemoveClassAccess(settings, false, false);
					}
					else
					{
						group[i].Class.RemoveClassAccess(settings, showNotification, showConsole);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds the group's classes to the combatant.
		/// </summary>
		/// <param name="combatant">The combatant to add the classes to.</param>
		public virtual void AddToCombatant(Combatant combatant)
		{
			// Classes added to a single combatant never show notifications, since this runs on
			// group changes.
			foreach (KeyValuePair<Class, GroupClass> v in this.classes)
			{
				combatant.Class.AddClassAccess(v.Key, v.Value.Level, false, false);
			}
		}
		
		/// <summary>
		/// Removes the group's classes from the combatant.
		/// </summary>
		/// <param name="combatant">The combatant to remove the classes from.</param>
		public virtual void RemoveFromCombatant(Combatant combatant)
		{
			foreach (KeyValuePair<Class, GroupClass> v in this.classes)
			{
				combatant.Class.RemoveClassAccess(v.Key, false, false);
			}
		}
		
		/// <summary>
		/// Saves the group's classes into a container and returns it.
		/// </summary>
		/// <returns>The group's classes container.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject container = new DataObject();
			DataObject classContainer = new DataObject();
			foreach (KeyValuePair<Class, GroupClass> v in this.classes)
			{
				// Classes are stored by GUID so LoadGame can look them up again with
				// ORK.Classes.Get.
				classContainer.Set(v.Key.GUID, v.Value.SaveGame());
			}
			container.Set("classes", classContainer);
			return container;
		}
		
		/// <summary>
		/// Loads the group's classes using a container.
		/// </summary>
		/// <param name="data">The container.</param>
		public virtual void LoadGame(DataObject data)
		{
			// Loading always clears first, so a null or empty container leaves the group with no
			// classes.
			this.Clear();
			if (data != null)
			{
				DataObject classContainer = data.GetFile("classes");
				if (classContainer != null)
				{
					Dictionary<string, DataObject> classContainers = classContainer.GetData<DataObject>(typeof(DataObject));
					if (classContainers != null && classContainers.Count > 0)
					{
						foreach (KeyValuePair<string, DataObject> cc in classContainers)
						{
							Class cs = ORK.Classes.Get(cc.Key);
							// Saved classes that no longer exist are skipped. Members are not
							// updated here.
							if (cs != null)
							{
								GroupClass gc = new GroupClass();
								gc.LoadGame(cc.Value);
								this.classes.Add(cs, gc);
							}
						}
					}
				}
			}
		}
	}
}
