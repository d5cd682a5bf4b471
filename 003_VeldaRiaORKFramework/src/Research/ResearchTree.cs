using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A research tree of a combatant, holding the research items of the tree's settings.
	/// </summary>
	public class ResearchTree : IMarkNewContent, IContent, ITypeContent, IPortraitContent, ISaveData
	{
		/// <summary>
		/// The research handler (combatant) the tree belongs to.
		/// </summary>
		protected CombatantResearch handler;

		/// <summary>
		/// The settings of the tree.
		/// </summary>
		protected ResearchTreeSetting setting;

		/// <summary>
		/// The class that added the tree (or <c>null</c>).
		/// </summary>
		protected ClassShortcut learnedBy;

		/// <summary>
		/// The research items of the tree.
		/// </summary>
		protected ResearchItem[] item;

		/// <summary>
		/// The tree wasn't viewed yet.
		/// </summary>
		protected bool isNewContent = true;

		/// <summary>
		/// Creates a new research tree.
		/// </summary>
		/// <param name="handler">The research handler (combatant) the tree belongs to.</param>
		/// <param name="setting">The settings of the tree.</param>
		/// <param name="learnedBy">The class that added the tree (or <c>null</c>).</param>
		public ResearchTree(CombatantResearch handler, ResearchTreeSetting setting, ClassShortcut learnedBy)
		{
			this.handler = handler;
			this.setting = setting;
			this.learnedBy = learnedBy;
			this.item = new ResearchItem[setting.item.Length];
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i] = new ResearchItem(this, i);
			}
		}

		/// <summary>
		/// Gets the settings of the tree.
		/// </summary>
		public virtual ResearchTreeSetting Setting
		{
			get
			{
				return this.setting;
			}
		}

		/// <summary>
		/// Gets the research handler (combatant) the tree belongs to.
		/// </summary>
		public virtual CombatantResearch Handler
		{
			get
			{
				return this.handler;
			}
		}

		/// <summary>
		/// Gets the number of research items.
		/// </summary>
		public virtual int Count
		{
			get
			{
				return this.item.Length;
			}
		}

		/// <summary>
		/// Gets if the tree wasn't viewed yet.
		/// </summary>
		public virtual bool IsNewContent
		{
			get
			{
				return this.isNewContent;
			}
			set
			{
				if(value)
				{
					this.isNewContent = true;
				}
				else
				{
					this.UnmarkNewContent(null);
				}
			}
		}

		/// <summary>
		/// Marks the tree as viewed.
		/// </summary>
		/// <param name="value">The unmarking origin.</param>
		public virtual void UnmarkNewContent(object value)
		{
			this.isNewContent = false;
		}

		/// <summary>
		/// Gets the number of research items in research.
		/// </summary>
		public virtual int InResearchCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < this.item.Length; i++)
				{
					if (this.item[i].IsInResearch)
					{
						count++;
					}
				}
				return count;
			}
		}

		/// <summary>
		/// Gets if the research limit of the tree is reached.
		/// </summary>
		public virtual bool IsResearchLimitReached
		{
			get
			{
				return this.setting.limitResearch && this.InResearchCount >= this.setting.maxResearch;
			}
		}

		/// <summary>
		/// Checks if the tree uses the settings.
		/// </summary>
		/// <param name="setting">The settings.</param>
		/// <returns><c>true</c> if it uses the settings.</returns>
		public virtual bool Is(ResearchTreeSetting setting)
		{
			return this.setting == setting;
		}

		/// <summary>
		/// Gets the class that added the tree, or <c>null</c>.
		/// </summary>
		/// <returns>The class.</returns>
		public virtual ClassShortcut GetLearnedByClassInstance()
		{
			return this.learnedBy;
		}

		/// <summary>
		/// Fires the changed event of the research handler.
		/// </summary>
		public virtual void FireChanged()
		{
			this.handler.FireChanged();
		}


		/*
		============================================================================
		Items
		============================================================================
		*/
		/// <summary>
		/// Gets a research item by its index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The research item, or <c>null</c>.</returns>
		public virtual ResearchItem GetItem(int index)
		{
			if (index >= 0 && index < this.item.Length)
			{
				return this.item[index];
			}
			return null;
		}

		/// <summary>
		/// Gets all research items.
		/// </summary>
		/// <returns>The research items.</returns>
		public virtual List<ResearchItem> GetItems()
		{
			return new List<ResearchItem>(this.item);
		}

		/// <summary>
		/// Adds the research items in one of the display states to a list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="researchable">Can be researched.</param>
		/// <param name="notResearchableLimit">The research limit is reached.</param>
		/// <param name="notResearchableCosts">The costs can't be paid.</param>
		/// <param name="notResearchableRequirements">The requirements aren't met.</param>
		/// <param name="inResearch">In research.</param>
		/// <param name="complete">Complete.</param>
		public virtual void GetItems(ref List<ResearchItem> list, bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				if (this.item[i].CheckItemState(researchable, notResearchableLimit, notResearchableCosts,
					notResearchableRequirements, inResearch, complete))
				{
					list.Add(this.item[i]);
				}
			}
		}

		/// <summary>
		/// Checks if a research item is in one of the display states.
		/// </summary>
		/// <returns><c>true</c> if one is.</returns>
		public virtual bool HasItems(bool researchable, bool notResearchableLimit,
			bool notResearchableCosts, bool notResearchableRequirements, bool inResearch, bool complete)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				if (this.item[i].CheckItemState(researchable, notResearchableLimit, notResearchableCosts,
					notResearchableRequirements, inResearch, complete))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if the tree or one of its items wasn't viewed yet.
		/// </summary>
		/// <returns><c>true</c> if there's new content.</returns>
		public virtual bool HasNewContent()
		{
			if (this.isNewContent)
			{
				return true;
			}
			for (int i = 0; i < this.item.Length; i++)
			{
				if (this.item[i].IsNewContent)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a research item is in research.
		/// </summary>
		/// <returns><c>true</c> if one is.</returns>
		public virtual bool HasResearch()
		{
			return this.InResearchCount > 0;
		}


		/*
		============================================================================
		Progress
		============================================================================
		*/
		/// <summary>
		/// Progresses the research of all items in research.
		/// </summary>
		/// <param name="value">The progress to add.</param>
		public virtual void Progress(float value)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].Progress(value);
			}
		}

		/// <summary>
		/// Progresses the research of all items researched manually.
		/// </summary>
		/// <param name="value">The progress to add.</param>
		public virtual void ManualProgress(float value)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].ManualProgress(value);
			}
		}

		/// <summary>
		/// Progresses the research of all items researched over time.
		/// </summary>
		/// <param name="value">The time to add.</param>
		public virtual void TimeProgress(float value)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].TimeProgress(value);
			}
		}

		/// <summary>
		/// Resets the research progress of all items.
		/// </summary>
		public virtual void ResetProgress()
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].ResetProgress();
			}
		}

		/// <summary>
		/// Resets the research progress of all items researched manually.
		/// </summary>
		public virtual void ResetManualProgress()
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].ResetManualProgress();
			}
		}

		/// <summary>
		/// Resets the research progress of all items researched over time.
		/// </summary>
		public virtual void ResetTimeProgress()
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].ResetTimeProgress();
			}
		}

		/// <summary>
		/// Counts the items as researched whose type is already researched.
		/// </summary>
		public virtual void InitialFinishedCheck()
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].InitialFinishedCheck();
			}
		}


		/*
		============================================================================
		Content
		============================================================================
		*/
		/// <summary>
		/// Gets the ID of the tree's settings.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return this.setting.ID;
			}
		}

		/// <summary>
		/// Gets the name of the tree.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.setting.GetName();
		}

		/// <summary>
		/// Gets the short name of the tree.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.setting.GetShortName();
		}

		/// <summary>
		/// Gets the description of the tree.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.setting.GetDescription();
		}

		/// <summary>
		/// Gets the icon text code of the tree.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.setting.GetIconTextCode();
		}

		/// <summary>
		/// Gets the icon texture of the tree.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.setting.GetIconTexture();
		}

		/// <summary>
		/// Gets the icon sprite of the tree.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.setting.GetIconSprite();
		}

		/// <summary>
		/// Gets custom content of the tree.
		/// </summary>
		/// <param name="contentKey">The key of the custom content.</param>
		/// <returns>The custom content.</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.setting.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the type content of the tree (its research type).
		/// </summary>
		/// <returns>The research type.</returns>
		public virtual IContent GetTypeContent()
		{
			return this.setting.TypeData;
		}

		/// <summary>
		/// Gets a portrait of a portrait type.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		/// <returns>The portrait, or <c>null</c>.</returns>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.setting.GetPortrait(portraitType);
		}


		/*
		============================================================================
		Save game
		============================================================================
		*/
		/// <summary>
		/// Saves the tree and its research items.
		/// </summary>
		/// <returns>The data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("guid", this.setting.GUID);
			data.Set("isNewContent", this.isNewContent);
			DataObject[] items = new DataObject[this.item.Length];
			for (int i = 0; i < this.item.Length; i++)
			{
				items[i] = this.item[i].SaveGame();
			}
			data.Set("item", items);
			return data;
		}

		/// <summary>
		/// Loads the tree and its research items.
		/// </summary>
		/// <param name="data">The data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get("isNewContent", ref this.isNewContent);
				DataObject[] items = data.GetFileArray("item");
				if (items != null)
				{
					for (int i = 0; i < items.Length && i < this.item.Length; i++)
					{
						this.item[i].LoadGame(items[i]);
					}
				}
			}
		}
	}
}
