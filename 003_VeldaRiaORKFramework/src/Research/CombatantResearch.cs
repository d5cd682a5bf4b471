using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The research of a combatant: its research trees and their research items.
	/// </summary>
	public class CombatantResearch : ISaveData
	{
		/// <summary>
		/// The combatant.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The research trees.
		/// </summary>
		protected List<ResearchTree> trees = new List<ResearchTree>();

		/// <summary>
		/// The research content changed since the last check.
		/// </summary>
		protected bool dataChanged = false;

		/// <summary>
		/// The research state changed since the last check.
		/// </summary>
		protected bool stateChanged = false;

		/// <summary>
		/// Handler of the changed event.
		/// </summary>
		protected NotifyCombatant changedHandler;

		/// <summary>
		/// Handler of the state changed event.
		/// </summary>
		protected Notify stateChangedHandler;

		/// <summary>
		/// Creates the research of a combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantResearch(Combatant owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the combatant.
		/// </summary>
		public virtual Combatant Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Occurs when research trees were added or removed or research items changed, with the combatant.
		/// </summary>
		public event NotifyCombatant Changed
		{
			add
			{
				this.changedHandler += value;
			}
			remove
			{
				this.changedHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when research trees were added or removed.
		/// </summary>
		public event Notify StateChanged
		{
			add
			{
				this.stateChangedHandler += value;
			}
			remove
			{
				this.stateChangedHandler -= value;
			}
		}

		/// <summary>
		/// Fires the changed event.
		/// </summary>
		public virtual void FireChanged()
		{
			if (this.changedHandler != null)
			{
				this.changedHandler(this.owner);
			}
		}

		/// <summary>
		/// Fires the state changed and changed events.
		/// </summary>
		public virtual void FireStateChanged()
		{
			if (this.stateChangedHandler != null)
			{
				this.stateChangedHandler();
			}
			this.FireChanged();
		}

		/// <summary>
		/// Marks the research as changed, the events are fired by the next check.
		/// </summary>
		/// <param name="changed">The research content changed.</param>
		/// <param name="stateChanged">The research state changed.</param>
		public virtual void MarkDataChanged(bool changed, bool stateChanged)
		{
			this.dataChanged = this.dataChanged || changed;
			this.stateChanged = this.stateChanged || stateChanged;
		}

		/// <summary>
		/// Fires the events of marked changes.
		/// </summary>
		public virtual void CheckDataChanged()
		{
			if (this.stateChanged)
			{
				this.stateChanged = false;
				this.dataChanged = false;
				this.FireStateChanged();
			}
			else if (this.dataChanged)
			{
				this.dataChanged = false;
				this.FireChanged();
			}
		}

		/// <summary>
		/// Gets if a research item is in research.
		/// </summary>
		public virtual bool HasResearch
		{
			get
			{
				for (int i = 0; i < this.trees.Count; i++)
				{
					if (this.trees[i].HasResearch())
					{
						return true;
					}
				}
				return false;
			}
		}


		/*
		============================================================================
		Trees
		============================================================================
		*/
		/// <summary>
		/// Adds a research tree.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="multiAdd">Add the tree even if the combatant already has it.</param>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		/// <returns><c>true</c> if the tree was added.</returns>
		public virtual bool AddTree(ResearchTreeSetting setting, bool multiAdd, bool showNotification, bool showConsole)
		{
			if (setting != null && (multiAdd || this.GetFirstTree(setting) == null))
			{
				this.Add(new ResearchTree(this, setting, null), showNotification, showConsole);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds a research tree learned by a class, unless the class already added it.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="learnedBy">The class.</param>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		/// <returns><c>true</c> if the tree was added.</returns>
		public virtual bool AddTree(ResearchTreeSetting setting, ClassShortcut learnedBy, bool showNotification, bool showConsole)
		{
			if (setting != null && this.GetTree(setting, learnedBy) == null)
			{
				this.Add(new ResearchTree(this, setting, learnedBy), showNotification, showConsole);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds a research tree and informs about it.
		/// </summary>
		/// <param name="tree">The tree.</param>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		protected virtual void Add(ResearchTree tree, bool showNotification, bool showConsole)
		{
			this.trees.Add(tree);
			tree.InitialFinishedCheck();
			ResearchType type = tree.Setting.TypeData;
			if (showNotification)
			{
				if (type != null && type.ownNotifications)
				{
					type.researchTreeAdded.Show(this.owner, tree);
				}
				else
				{
					ORK.InventorySettings.notifications.researchTreeAdded.Show(this.owner, tree);
				}
			}
			if (showConsole && type != null && type.ownConsoleTexts)
			{
				type.consoleAddTree.PrintNoRange(this.owner, tree);
			}
			this.FireStateChanged();
		}

		/// <summary>
		/// Removes a research tree.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="removeAll">Remove all trees of the settings, else only the first.</param>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		/// <returns><c>true</c> if a tree was removed.</returns>
		public virtual bool RemoveTree(ResearchTreeSetting setting, bool removeAll, bool showNotification, bool showConsole)
		{
			bool removed = false;
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Is(setting))
				{
					this.Remove(i--, showNotification, showConsole);
					removed = true;
					if (!removeAll)
					{
						break;
					}
				}
			}
			return removed;
		}

		/// <summary>
		/// Removes a research tree learned by a class.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="learnedBy">The class.</param>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		/// <returns><c>true</c> if the tree was removed.</returns>
		public virtual bool RemoveTree(ResearchTreeSetting setting, ClassShortcut learnedBy, bool showNotification, bool showConsole)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Is(setting) && this.trees[i].GetLearnedByClassInstance() == learnedBy)
				{
					this.Remove(i, showNotification, showConsole);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes a research tree and informs about it.
		/// </summary>
		/// <param name="index">The index of the tree.</param>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		protected virtual void Remove(int index, bool showNotification, bool showConsole)
		{
			ResearchTree tree = this.trees[index];
			this.trees.RemoveAt(index);
			ResearchType type = tree.Setting.TypeData;
			if (showNotification)
			{
				if (type != null && type.ownNotifications)
				{
					type.researchTreeRemoved.Show(this.owner, tree);
				}
				else
				{
					ORK.InventorySettings.notifications.researchTreeRemoved.Show(this.owner, tree);
				}
			}
			if (showConsole && type != null && type.ownConsoleTexts)
			{
				type.consoleRemoveTree.PrintNoRange(this.owner, tree);
			}
			this.FireStateChanged();
		}

		/// <summary>
		/// Adds all research trees of a research type.
		/// </summary>
		/// <param name="type">The research type.</param>
		/// <param name="useSubTypes">Also add the trees of sub types.</param>
		/// <param name="multiAdd">Add trees the combatant already has.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void AddType(ResearchType type, bool useSubTypes, bool multiAdd, bool showNotification, bool showConsole)
		{
			for (int i = 0; i < ORK.ResearchTrees.Count; i++)
			{
				ResearchTreeSetting setting = ORK.ResearchTrees.Get(i);
				if (setting.IsType(type, useSubTypes))
				{
					this.AddTree(setting, multiAdd, showNotification, showConsole);
				}
			}
		}

		/// <summary>
		/// Removes the research trees of a research type.
		/// </summary>
		/// <param name="type">The research type.</param>
		/// <param name="useSubTypes">Also remove the trees of sub types.</param>
		/// <param name="removeAll">Remove all trees of a setting, else only the first.</param>
		/// <param name="showNotification">Show notifications.</param>
		/// <param name="showConsole">Show console texts.</param>
		public virtual void RemoveType(ResearchType type, bool useSubTypes, bool removeAll, bool showNotification, bool showConsole)
		{
			List<ResearchTreeSetting> settings = new List<ResearchTreeSetting>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Setting.IsType(type, useSubTypes) &&
					!settings.Contains(this.trees[i].Setting))
				{
					settings.Add(this.trees[i].Setting);
				}
			}
			for (int i = 0; i < settings.Count; i++)
			{
				this.RemoveTree(settings[i], removeAll, showNotification, showConsole);
			}
		}

		/// <summary>
		/// Gets all research trees.
		/// </summary>
		/// <returns>The trees.</returns>
		public virtual List<ResearchTree> GetAllTrees()
		{
			return new List<ResearchTree>(this.trees);
		}

		/// <summary>
		/// Gets the research trees of a setting.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <returns>The trees.</returns>
		public virtual List<ResearchTree> GetTree(ResearchTreeSetting setting)
		{
			List<ResearchTree> list = new List<ResearchTree>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Is(setting))
				{
					list.Add(this.trees[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the first research tree of a setting.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <returns>The tree, or <c>null</c>.</returns>
		public virtual ResearchTree GetFirstTree(ResearchTreeSetting setting)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Is(setting))
				{
					return this.trees[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the research tree of a setting learned by a class.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="learnedBy">The class.</param>
		/// <returns>The tree, or <c>null</c>.</returns>
		public virtual ResearchTree GetTree(ResearchTreeSetting setting, ClassShortcut learnedBy)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Is(setting) && this.trees[i].GetLearnedByClassInstance() == learnedBy)
				{
					return this.trees[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the research trees of a research type.
		/// </summary>
		/// <param name="type">The research type (<c>null</c> for all).</param>
		/// <param name="useSubTypes">Also get the trees of sub types.</param>
		/// <returns>The trees.</returns>
		public virtual List<ResearchTree> GetTreesByType(ResearchType type, bool useSubTypes)
		{
			List<ResearchTree> list = new List<ResearchTree>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (type == null || this.trees[i].Setting.IsType(type, useSubTypes))
				{
					list.Add(this.trees[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the research trees of a research type with research items in one of the display states to a list.
		/// </summary>
		public virtual void GetTreesByType(ResearchType type, bool useSubTypes, bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete, ref List<ResearchTree> list)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if ((type == null || this.trees[i].Setting.IsType(type, useSubTypes)) &&
					!list.Contains(this.trees[i]) &&
					this.trees[i].HasItems(researchable, notResearchableLimit, notResearchableCosts,
						notResearchableRequirements, inResearch, complete))
				{
					list.Add(this.trees[i]);
				}
			}
		}


		/*
		============================================================================
		Items
		============================================================================
		*/
		/// <summary>
		/// Gets the research items of an index in the trees of a setting.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="index">The index of the item.</param>
		/// <returns>The research items.</returns>
		public virtual List<ResearchItem> GetItem(ResearchTreeSetting setting, int index)
		{
			List<ResearchItem> list = new List<ResearchItem>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Is(setting))
				{
					ResearchItem item = this.trees[i].GetItem(index);
					if (item != null)
					{
						list.Add(item);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the research item of an index in the first tree of a setting.
		/// </summary>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="index">The index of the item.</param>
		/// <returns>The research item, or <c>null</c>.</returns>
		public virtual ResearchItem GetFirstItem(ResearchTreeSetting setting, int index)
		{
			ResearchTree tree = this.GetFirstTree(setting);
			return tree != null ? tree.GetItem(index) : null;
		}

		/// <summary>
		/// Gets the research items in one of the display states.
		/// </summary>
		/// <returns>The research items.</returns>
		public virtual List<ResearchItem> GetItems(bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			List<ResearchItem> list = new List<ResearchItem>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				this.trees[i].GetItems(ref list, researchable, notResearchableLimit, notResearchableCosts,
					notResearchableRequirements, inResearch, complete);
			}
			return list;
		}

		/// <summary>
		/// Adds the research items of a research type in one of the display states to a list.
		/// </summary>
		public virtual void GetItemsByType(ResearchType type, bool useSubTypes, bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete, ref List<ResearchItem> list)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (type == null || this.trees[i].Setting.IsType(type, useSubTypes))
				{
					this.trees[i].GetItems(ref list, researchable, notResearchableLimit, notResearchableCosts,
						notResearchableRequirements, inResearch, complete);
				}
			}
		}


		/*
		============================================================================
		Types
		============================================================================
		*/
		/// <summary>
		/// Gets the research types of trees with research items in one of the display states.
		/// </summary>
		/// <returns>The research types.</returns>
		public virtual List<ResearchType> GetTypes(bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			List<ResearchType> list = new List<ResearchType>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].HasItems(researchable, notResearchableLimit, notResearchableCosts,
					notResearchableRequirements, inResearch, complete))
				{
					this.trees[i].Setting.GetType(list);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the research types below a parent type of trees with research items in one of the display states.
		/// A tree's type below a sub type of the parent adds that sub type.
		/// </summary>
		/// <param name="parentType">The parent type (<c>null</c> for the root types).</param>
		/// <returns>The research types.</returns>
		public virtual List<ResearchType> GetTypes(ResearchType parentType, bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			List<ResearchType> list = new List<ResearchType>();
			for (int i = 0; i < this.trees.Count; i++)
			{
				ResearchType type = this.trees[i].Setting.TypeData;
				if (type != null &&
					this.trees[i].HasItems(researchable, notResearchableLimit, notResearchableCosts,
						notResearchableRequirements, inResearch, complete))
				{
					// walk up to the type directly below the parent
					while (type != null && type.ParentType != parentType)
					{
						type = type.ParentType;
					}
					if (type != null && !list.Contains(type))
					{
						list.Add(type);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Checks if a tree of a research type has research items in one of the display states.
		/// </summary>
		/// <param name="checkParent">Also check trees of sub types.</param>
		/// <param name="type">The research type (<c>null</c> for all).</param>
		/// <returns><c>true</c> if there is one.</returns>
		public virtual bool HasType(bool checkParent, ResearchType type, bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if ((type == null || this.trees[i].Setting.IsType(type, checkParent)) &&
					this.trees[i].HasItems(researchable, notResearchableLimit, notResearchableCosts,
						notResearchableRequirements, inResearch, complete))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if any tree has research items in one of the display states.
		/// </summary>
		/// <returns><c>true</c> if there is one.</returns>
		public virtual bool HasTypes(bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			return this.HasType(false, null, researchable, notResearchableLimit, notResearchableCosts,
				notResearchableRequirements, inResearch, complete);
		}

		/// <summary>
		/// Checks if a tree of a research type has content that wasn't viewed yet.
		/// </summary>
		/// <param name="checkParent">Also check trees of sub types.</param>
		/// <param name="type">The research type.</param>
		/// <returns><c>true</c> if there's new content.</returns>
		public virtual bool IsNewType(bool checkParent, ResearchType type)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				if (this.trees[i].Setting.IsType(type, checkParent) &&
					this.trees[i].HasNewContent())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a tree of one of the research types has content that wasn't viewed yet.
		/// </summary>
		/// <param name="checkParent">Also check trees of sub types.</param>
		/// <param name="types">The research types.</param>
		/// <returns><c>true</c> if there's new content.</returns>
		public virtual bool HasNewTypes(bool checkParent, List<ResearchType> types)
		{
			if (types != null)
			{
				for (int i = 0; i < types.Count; i++)
				{
					if (types[i] != null && this.IsNewType(checkParent, types[i]))
					{
						return true;
					}
				}
			}
			return false;
		}


		/*
		============================================================================
		Progress
		============================================================================
		*/
		/// <summary>
		/// Progresses the research over time.
		/// </summary>
		/// <param name="time">The passed time in seconds.</param>
		public virtual void Tick(float time)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				this.trees[i].TimeProgress(time);
			}
		}

		/// <summary>
		/// Counts the research items as researched whose type is already researched.
		/// </summary>
		public virtual void InitialFinishedCheck()
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				this.trees[i].InitialFinishedCheck();
			}
		}


		/*
		============================================================================
		Abilities
		============================================================================
		*/
		/// <summary>
		/// Gets the research item researching an ability's next level.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <returns>The research item, or <c>null</c>.</returns>
		public virtual ResearchItem GetAbilityItem(AbilityShortcut ability)
		{
			for (int i = 0; i < this.trees.Count; i++)
			{
				for (int j = 0; j < this.trees[i].Count; j++)
				{
					ResearchItem item = this.trees[i].GetItem(j);
					if (item.Setting.settings is AbilityResearchItem &&
						((AbilityResearchItem)item.Setting.settings).CanResearch(ability))
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Checks if an ability's next level can be researched.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <returns><c>true</c> if it can be researched.</returns>
		public virtual bool CanResearch(AbilityShortcut ability)
		{
			ResearchItem item = this.GetAbilityItem(ability);
			return item != null && item.CanResearch();
		}

		/// <summary>
		/// Starts researching an ability's next level.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <returns><c>true</c> if the research started.</returns>
		public virtual bool Research(AbilityShortcut ability)
		{
			ResearchItem item = this.GetAbilityItem(ability);
			return item != null && item.StartResearch(true, true);
		}

		/// <summary>
		/// Gets the cost text of researching an ability's next level.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <returns>The cost text.</returns>
		public virtual string GetResearchCostString(AbilityShortcut ability)
		{
			ResearchItem item = this.GetAbilityItem(ability);
			return item != null ? item.Setting.GetCostString(this.owner) : "";
		}


		/*
		============================================================================
		Save game
		============================================================================
		*/
		/// <summary>
		/// Saves the research trees.
		/// </summary>
		/// <returns>The data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			DataObject[] trees = new DataObject[this.trees.Count];
			for (int i = 0; i < this.trees.Count; i++)
			{
				trees[i] = this.trees[i].SaveGame();
			}
			data.Set("tree", trees);
			return data;
		}

		/// <summary>
		/// Loads the research trees (trees learned by classes are added by their classes).
		/// </summary>
		/// <param name="data">The data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				this.trees.Clear();
				DataObject[] trees = data.GetFileArray("tree");
				if (trees != null)
				{
					for (int i = 0; i < trees.Length; i++)
					{
						string guid = "";
						trees[i].Get("guid", ref guid);
						ResearchTreeSetting setting = ORK.ResearchTrees.Get(guid);
						if (setting != null)
						{
							ResearchTree tree = new ResearchTree(this, setting, null);
							tree.LoadGame(trees[i]);
							this.trees.Add(tree);
						}
					}
				}
				this.FireStateChanged();
			}
		}
	}
}
