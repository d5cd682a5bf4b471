using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A research tree a combatant (or a class) learns at a level.
	/// </summary>
	public class LearnResearchTree : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// The level the research tree is learned at.
		/// </summary>
		[EditorHelp("At Level", "The level the research tree is learned at.", "")]
		[EditorLimit(1, false)]
		public int atLevel = 1;

		/// <summary>
		/// Use the class level instead of the base level.
		/// </summary>
		[EditorHelp("Class Level", "The research tree is learned at a class level.\n" +
			"If disabled, it is learned at the base level.", "")]
		public bool classLevel = false;

		/// <summary>
		/// The research tree.
		/// </summary>
		[EditorHelp("Research Tree", "Select the research tree that will be learned.", "")]
		[EditorSeparator]
		public AssetSelection<ResearchTreeAsset> researchTree = new AssetSelection<ResearchTreeAsset>();

		/// <summary>
		/// Show a notification.
		/// </summary>
		[EditorHelp("Show Notification", "A notification is displayed when the research tree is learned or forgotten.", "")]
		public bool showNotification = true;

		/// <summary>
		/// Show a console text.
		/// </summary>
		[EditorHelp("Show Console", "A console text is displayed when the research tree is learned or forgotten.", "")]
		public bool showConsole = true;

		/// <summary>
		/// Forget the research tree when changing the class.
		/// </summary>
		[EditorHelp("Class Change Forget", "The research tree is forgotten when the combatant changes its class.", "")]
		[EditorSeparator]
		public bool classChangeForget = true;

		/// <summary>
		/// Learn the research tree when changing to the class.
		/// </summary>
		[EditorHelp("Class Change Learn", "The research tree is learned when the combatant changes to the class (up to the current level).", "")]
		public bool classChangeLearn = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LearnResearchTree()
		{
		}

		/// <summary>
		/// Gets the foldout information.
		/// </summary>
		/// <returns>The information.</returns>
		public virtual string GetFoldoutInfo()
		{
			return this.researchTree.ToString() + " (" + this.atLevel + ")";
		}

		/// <summary>
		/// Gets the level (base or class level) of a combatant used by the research tree.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The level.</returns>
		protected virtual int GetLevel(Combatant combatant)
		{
			return this.classLevel ? combatant.Class.Level : combatant.Status.Level;
		}

		/// <summary>
		/// Learns the research tree if the combatant reached the level.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="isClassChange">Called by a class change.</param>
		public virtual void Init(Combatant combatant, bool isClassChange)
		{
			if (this.researchTree.StoredAsset != null &&
				(!isClassChange || this.classChangeLearn) &&
				this.atLevel <= this.GetLevel(combatant))
			{
				combatant.Research.AddTree(this.researchTree.StoredAsset.Settings, false,
					this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Forgets the research tree if the combatant reached the level.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="isClassChange">Called by a class change.</param>
		public virtual void Forget(Combatant combatant, bool isClassChange)
		{
			if (this.researchTree.StoredAsset != null &&
				(!isClassChange || this.classChangeForget) &&
				this.atLevel <= this.GetLevel(combatant))
			{
				combatant.Research.RemoveTree(this.researchTree.StoredAsset.Settings, false,
					this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Forgets the research tree if it's learned at the combatant's current base level.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void ForgetCurrentLevel(Combatant combatant)
		{
			if (this.researchTree.StoredAsset != null &&
				!this.classLevel && this.atLevel == combatant.Status.Level)
			{
				combatant.Research.RemoveTree(this.researchTree.StoredAsset.Settings, false,
					this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Learns the research tree if it's learned at the combatant's current level (level up).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="text">The level up text the learned tree is added to.</param>
		public virtual void Learn(Combatant combatant, ref StringBuilder text)
		{
			if (this.researchTree.StoredAsset != null &&
				this.atLevel == this.GetLevel(combatant) &&
				combatant.Research.AddTree(this.researchTree.StoredAsset.Settings, false,
					this.showNotification, this.showConsole))
			{
				this.AddText(combatant, ref text);
			}
		}

		/// <summary>
		/// Learns the research tree for a class if the class (or its owner) reached the level.
		/// </summary>
		/// <param name="instance">The class.</param>
		public virtual void Init(ClassShortcut instance)
		{
			if (this.researchTree.StoredAsset != null &&
				this.atLevel <= (this.classLevel ? instance.Level : instance.Owner.Status.Level))
			{
				instance.Owner.Research.AddTree(this.researchTree.StoredAsset.Settings, instance,
					this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Learns the research tree for a class if it's learned at the class's current level (level up).
		/// </summary>
		/// <param name="instance">The class.</param>
		/// <param name="text">The level up text the learned tree is added to.</param>
		public virtual void Learn(ClassShortcut instance, ref StringBuilder text)
		{
			if (this.researchTree.StoredAsset != null &&
				this.atLevel == (this.classLevel ? instance.Level : instance.Owner.Status.Level) &&
				instance.Owner.Research.AddTree(this.researchTree.StoredAsset.Settings, instance,
					this.showNotification, this.showConsole))
			{
				this.AddText(instance.Owner, ref text);
			}
		}

		/// <summary>
		/// Forgets the research tree of a class if it's learned at the owner's current base level.
		/// </summary>
		/// <param name="instance">The class.</param>
		public virtual void ForgetCurrentLevel(ClassShortcut instance)
		{
			if (this.researchTree.StoredAsset != null &&
				!this.classLevel && this.atLevel == instance.Owner.Status.Level)
			{
				instance.Owner.Research.RemoveTree(this.researchTree.StoredAsset.Settings, instance,
					this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Adds the level up text of the learned research tree.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="text">The level up text.</param>
		protected virtual void AddText(Combatant combatant, ref StringBuilder text)
		{
			string learnText = ORK.BattleEnd.levelUp.GetResearchTreeText(combatant, this.researchTree.StoredAsset.Settings);
			if (learnText != "")
			{
				text.Append(learnText).Append("\n");
			}
		}

		/// <summary>
		/// Adds the ability types of the research tree's abilities to a list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="useIn">Where the abilities are used.</param>
		public virtual void GetAbilityTypes(ref List<AbilityType> list, UseableIn useIn)
		{
			if (this.researchTree.StoredAsset != null)
			{
				ResearchItemSetting[] item = this.researchTree.StoredAsset.Settings.item;
				for (int i = 0; i < item.Length; i++)
				{
					item[i].settings.GetAbilityType(ref list, useIn);
				}
			}
		}

		/// <summary>
		/// Adds the ability types below a parent type of the research tree's abilities to a list.
		/// </summary>
		/// <param name="parentType">The parent type.</param>
		/// <param name="list">The list.</param>
		/// <param name="useIn">Where the abilities are used.</param>
		public virtual void GetAbilityTypes(AbilityType parentType, ref List<AbilityType> list, UseableIn useIn)
		{
			if (this.researchTree.StoredAsset != null)
			{
				ResearchItemSetting[] item = this.researchTree.StoredAsset.Settings.item;
				for (int i = 0; i < item.Length; i++)
				{
					item[i].settings.GetAbilityType(parentType, ref list, useIn);
				}
			}
		}
	}
}
