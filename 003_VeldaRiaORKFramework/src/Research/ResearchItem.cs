using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A research item of a combatant's research tree: its research count, whether it's in research and its progress.
	/// </summary>
	public class ResearchItem : IMarkNewContent, IPreviewable, ITypeContent, ISaveData
	{
		/// <summary>
		/// The research tree the item belongs to.
		/// </summary>
		protected ResearchTree tree;

		/// <summary>
		/// The index of the item's settings in the tree.
		/// </summary>
		protected int index = 0;

		/// <summary>
		/// How often the item was researched.
		/// </summary>
		protected int researchCount = 0;

		/// <summary>
		/// The item is in research.
		/// </summary>
		protected bool inResearch = false;

		/// <summary>
		/// The research progress.
		/// </summary>
		protected float progress = 0;

		/// <summary>
		/// The item wasn't viewed yet.
		/// </summary>
		protected bool isNewContent = true;

		/// <summary>
		/// Handler of the changed event.
		/// </summary>
		protected Notify changedHandler;

		/// <summary>
		/// Creates a new research item.
		/// </summary>
		/// <param name="tree">The research tree.</param>
		/// <param name="index">The index of the item's settings in the tree.</param>
		public ResearchItem(ResearchTree tree, int index)
		{
			this.tree = tree;
			this.index = index;
		}

		/// <summary>
		/// Occurs when the research item changed (e.g. research started, progressed or finished).
		/// </summary>
		public event Notify Changed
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
		/// Fires the changed event of the item and its tree.
		/// </summary>
		public virtual void FireChanged()
		{
			if (this.changedHandler != null)
			{
				this.changedHandler();
			}
			this.tree.FireChanged();
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/
		/// <summary>
		/// Gets the settings of the research item.
		/// </summary>
		public virtual ResearchItemSetting Setting
		{
			get
			{
				return this.tree.Setting.item[this.index];
			}
		}

		/// <summary>
		/// Gets the research tree the item belongs to.
		/// </summary>
		public virtual ResearchTree ResearchTree
		{
			get
			{
				return this.tree;
			}
		}

		/// <summary>
		/// Gets the index of the item's settings in the tree.
		/// </summary>
		public virtual int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Gets the combatant researching the item.
		/// </summary>
		public virtual Combatant Owner
		{
			get
			{
				return this.tree.Handler.Owner;
			}
		}

		/// <summary>
		/// Gets how often the item was researched (or the count the item's type manages).
		/// </summary>
		public virtual int ResearchCount
		{
			get
			{
				return this.Setting.settings.IsManagedResearchCount ?
					this.Setting.settings.GetManagedResearchCount(this.Owner) :
					this.researchCount;
			}
		}

		/// <summary>
		/// Gets how often the item can be researched.
		/// </summary>
		public virtual int ResearchTimes
		{
			get
			{
				if (this.Setting.settings.IsManagedResearchCount)
				{
					return this.Setting.settings.GetManagedResearchTimes(this.Owner);
				}
				return this.Setting.settings.ResearchOnce ? 1 : this.Setting.researchTimes;
			}
		}

		/// <summary>
		/// Gets if the number of researches is limited.
		/// </summary>
		public virtual bool IsResearchTimeLimited
		{
			get
			{
				return this.Setting.settings.ResearchOnce ||
					this.Setting.settings.IsManagedResearchCount ||
					this.Setting.limitResearchTimes;
			}
		}

		/// <summary>
		/// Gets the research progress.
		/// </summary>
		public virtual float ProgressValue
		{
			get
			{
				return this.progress;
			}
		}

		/// <summary>
		/// Gets the progress needed to finish the research.
		/// </summary>
		public virtual float DurationValue
		{
			get
			{
				return ResearchItemDuration.None == this.Setting.durationType ? 0 : this.Setting.duration;
			}
		}

		/// <summary>
		/// Gets if the item is in research.
		/// </summary>
		public virtual bool IsInResearch
		{
			get
			{
				return this.inResearch;
			}
		}

		/// <summary>
		/// Gets if the item is completely researched.
		/// </summary>
		public virtual bool IsComplete
		{
			get
			{
				return this.IsResearchTimeLimited && this.ResearchCount >= this.ResearchTimes;
			}
		}

		/// <summary>
		/// Gets if the item wasn't viewed yet.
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
		/// Marks the item as viewed.
		/// </summary>
		/// <param name="value">The unmarking origin.</param>
		public virtual void UnmarkNewContent(object value)
		{
			if (this.isNewContent)
			{
				this.isNewContent = false;
				this.FireChanged();
			}
		}


		/*
		============================================================================
		State
		============================================================================
		*/
		/// <summary>
		/// Checks if the item has been researched at least once.
		/// </summary>
		/// <returns><c>true</c> if researched.</returns>
		public virtual bool HasBeenResearched()
		{
			return this.ResearchCount > 0;
		}

		/// <summary>
		/// Checks the requirements of the item (required research items, conditions and the item type's checks).
		/// </summary>
		/// <returns><c>true</c> if the requirements are met.</returns>
		public virtual bool CheckRequirements()
		{
			ResearchItemSetting setting = this.Setting;
			for (int i = 0; i < setting.requirement.Length; i++)
			{
				ResearchItem required = this.tree.Handler.GetFirstItem(
					setting.requirement[i].GetTree(this.tree.Setting), setting.requirement[i].index);
				if (required == null ||
					(setting.requirement[i].complete ? !required.IsComplete : !required.HasBeenResearched()))
				{
					return false;
				}
			}
			return setting.CheckConditions(this.Owner) &&
				setting.settings.CanResearch(this, this.Owner);
		}

		/// <summary>
		/// Gets the display state of the item.
		/// </summary>
		/// <returns>The display state.</returns>
		public virtual ResearchDisplayType GetResearchDisplayType()
		{
			if (this.IsComplete)
			{
				return ResearchDisplayType.Complete;
			}
			else if (this.inResearch)
			{
				return ResearchDisplayType.InResearch;
			}
			else if (!this.CheckRequirements())
			{
				return ResearchDisplayType.RequirementsFail;
			}
			else if (!this.Setting.CanPayCosts(this.Owner))
			{
				return ResearchDisplayType.CostsFail;
			}
			else if (this.tree.IsResearchLimitReached)
			{
				return ResearchDisplayType.LimitFail;
			}
			return ResearchDisplayType.Researchable;
		}

		/// <summary>
		/// Checks if the item can be researched.
		/// </summary>
		/// <returns><c>true</c> if it can be researched.</returns>
		public virtual bool CanResearch()
		{
			return ResearchDisplayType.Researchable == this.GetResearchDisplayType();
		}

		/// <summary>
		/// Checks if the research of the item can be canceled.
		/// </summary>
		/// <returns><c>true</c> if it can be canceled.</returns>
		public virtual bool CanCancel()
		{
			return this.inResearch && this.Setting.cancelable;
		}

		/// <summary>
		/// Checks if the item is in one of the research states.
		/// </summary>
		/// <param name="unresearched">Never researched and not in research.</param>
		/// <param name="inResearch">In research.</param>
		/// <param name="researched">Researched, but not complete.</param>
		/// <param name="complete">Complete.</param>
		/// <returns><c>true</c> if the item is in one of the states.</returns>
		public virtual bool CheckState(bool unresearched, bool inResearch, bool researched, bool complete)
		{
			if (this.inResearch)
			{
				return inResearch;
			}
			else if (this.IsComplete)
			{
				return complete;
			}
			else if (this.HasBeenResearched())
			{
				return researched;
			}
			return unresearched;
		}

		/// <summary>
		/// Checks if the item is in one of the display states.
		/// </summary>
		/// <param name="researchable">Can be researched.</param>
		/// <param name="notResearchableLimit">The research limit is reached.</param>
		/// <param name="notResearchableCosts">The costs can't be paid.</param>
		/// <param name="notResearchableRequirements">The requirements aren't met.</param>
		/// <param name="inResearch">In research.</param>
		/// <param name="complete">Complete.</param>
		/// <returns><c>true</c> if the item is in one of the states.</returns>
		public virtual bool CheckItemState(bool researchable, bool notResearchableLimit, bool notResearchableCosts,
			bool notResearchableRequirements, bool inResearch, bool complete)
		{
			ResearchDisplayType displayType = this.GetResearchDisplayType();
			return (researchable && ResearchDisplayType.Researchable == displayType) ||
				(notResearchableLimit && ResearchDisplayType.LimitFail == displayType) ||
				(notResearchableCosts && ResearchDisplayType.CostsFail == displayType) ||
				(notResearchableRequirements && ResearchDisplayType.RequirementsFail == displayType) ||
				(inResearch && ResearchDisplayType.InResearch == displayType) ||
				(complete && ResearchDisplayType.Complete == displayType);
		}


		/*
		============================================================================
		Research
		============================================================================
		*/
		/// <summary>
		/// Starts researching the item, paying its costs.
		/// Items without a duration are researched immediately.
		/// </summary>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		/// <returns><c>true</c> if the research started.</returns>
		public virtual bool StartResearch(bool showNotification = true, bool showConsole = true)
		{
			if (this.CanResearch())
			{
				this.Setting.ConsumeCosts(this.Owner);
				this.inResearch = true;
				this.progress = 0;
				this.isNewContent = false;
				if (showNotification)
				{
					ResearchType type = this.tree.Setting.TypeData;
					if (type != null && type.ownNotifications)
					{
						type.researchStarted.Show(this.Owner, this);
					}
					else
					{
						ORK.InventorySettings.notifications.researchStarted.Show(this.Owner, this);
					}
				}
				if (showConsole)
				{
					ResearchType type = this.tree.Setting.TypeData;
					if (type != null && type.ownConsoleTexts)
					{
						type.consoleStartResearch.Print(this.Owner, this);
					}
				}
				if (this.Setting.schematics.startSchematic.StoredAsset != null)
				{
					Schematic.Play(this.Setting.schematics.startSchematic.StoredAsset, this, null, this.Owner, this.Owner, true);
				}
				if (ResearchItemDuration.None == this.Setting.durationType)
				{
					this.Finish(showNotification, showConsole);
				}
				else
				{
					this.FireChanged();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Cancels the research of the item, refunding its costs.
		/// </summary>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		/// <returns><c>true</c> if the research was canceled.</returns>
		public virtual bool CancelResearch(bool showNotification = true, bool showConsole = true)
		{
			if (this.CanCancel())
			{
				this.inResearch = false;
				this.progress = 0;
				this.Setting.RefundCosts(this.Owner);
				ResearchType type = this.tree.Setting.TypeData;
				if (showNotification)
				{
					if (type != null && type.ownNotifications)
					{
						type.researchCanceled.Show(this.Owner, this);
					}
					else
					{
						ORK.InventorySettings.notifications.researchCanceled.Show(this.Owner, this);
					}
				}
				if (showConsole && type != null && type.ownConsoleTexts)
				{
					type.consoleCancelResearch.Print(this.Owner, this);
				}
				if (this.Setting.schematics.cancelSchematic.StoredAsset != null)
				{
					Schematic.Play(this.Setting.schematics.cancelSchematic.StoredAsset, this, null, this.Owner, this.Owner, true);
				}
				this.FireChanged();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Finishes the research: the research count increases and the item type's research is used.
		/// </summary>
		/// <param name="showNotification">Show a notification.</param>
		/// <param name="showConsole">Show a console text.</param>
		protected virtual void Finish(bool showNotification, bool showConsole)
		{
			this.inResearch = false;
			this.progress = 0;
			this.researchCount++;
			this.Setting.settings.ResearchFinished(this, this.Owner, this.Setting.schematics.finishSchematic.StoredAsset);
			ResearchType type = this.tree.Setting.TypeData;
			if (showNotification)
			{
				if (type != null && type.ownNotifications)
				{
					type.researchFinished.Show(this.Owner, this);
				}
				else
				{
					ORK.InventorySettings.notifications.researchFinished.Show(this.Owner, this);
				}
			}
			if (showConsole && type != null && type.ownConsoleTexts)
			{
				type.consoleFinishResearch.Print(this.Owner, this);
			}
			this.FireChanged();
		}

		/// <summary>
		/// Progresses the research of the item (time and manual progress).
		/// </summary>
		/// <param name="value">The progress to add.</param>
		public virtual void Progress(float value)
		{
			if (this.inResearch)
			{
				this.progress += value;
				if (this.progress >= this.DurationValue)
				{
					this.Finish(true, true);
				}
				else
				{
					this.FireChanged();
				}
			}
		}

		/// <summary>
		/// Progresses the research of the item if it's researched manually.
		/// </summary>
		/// <param name="value">The progress to add.</param>
		public virtual void ManualProgress(float value)
		{
			if (ResearchItemDuration.Manual == this.Setting.durationType)
			{
				this.Progress(value);
			}
		}

		/// <summary>
		/// Progresses the research of the item if it's researched over time.
		/// </summary>
		/// <param name="value">The time to add.</param>
		public virtual void TimeProgress(float value)
		{
			if (ResearchItemDuration.Time == this.Setting.durationType)
			{
				this.Progress(value);
			}
		}

		/// <summary>
		/// Resets the research progress of the item.
		/// </summary>
		public virtual void ResetProgress()
		{
			if (this.progress != 0)
			{
				this.progress = 0;
				this.FireChanged();
			}
		}

		/// <summary>
		/// Resets the research progress if the item is researched manually.
		/// </summary>
		public virtual void ResetManualProgress()
		{
			if (ResearchItemDuration.Manual == this.Setting.durationType)
			{
				this.ResetProgress();
			}
		}

		/// <summary>
		/// Resets the research progress if the item is researched over time.
		/// </summary>
		public virtual void ResetTimeProgress()
		{
			if (ResearchItemDuration.Time == this.Setting.durationType)
			{
				this.ResetProgress();
			}
		}

		/// <summary>
		/// Counts the item as researched if its type is already researched (e.g. the ability is already learned).
		/// </summary>
		public virtual void InitialFinishedCheck()
		{
			if (this.researchCount == 0 &&
				this.Setting.settings.InitialFinishedCheck(this, this.Owner))
			{
				this.researchCount = 1;
				this.FireChanged();
			}
		}


		/*
		============================================================================
		Text and UI
		============================================================================
		*/
		/// <summary>
		/// Replaces the progress and research count text codes of a text.
		/// </summary>
		/// <param name="text">The text.</param>
		public virtual void ReplaceProgressCounts(UIContent text)
		{
			this.ReplaceProgressCounts(text.mainContent);
			for (int i = 0; i < text.additionalContent.Count; i++)
			{
				this.ReplaceProgressCounts(text.additionalContent[i]);
			}
		}

		/// <summary>
		/// Replaces the progress and research count text codes of a text.
		/// </summary>
		/// <param name="text">The text.</param>
		public virtual void ReplaceProgressCounts(UIText text)
		{
			float progress = this.ProgressValue;
			float duration = this.DurationValue;
			text.Replace("<progressmax2>", duration.ToString("0.00"));
			text.Replace("<progressmax1>", duration.ToString("0.0"));
			text.Replace("<progressmax>", duration.ToString("0"));
			text.Replace("<progress2>", progress.ToString("0.00"));
			text.Replace("<progress1>", progress.ToString("0.0"));
			text.Replace("<progress>", progress.ToString("0"));
			text.Replace("<researchcountmax>", this.IsResearchTimeLimited &&
				!this.Setting.settings.HideResearchTimesLimit ? this.ResearchTimes.ToString() : "");
			text.Replace("<researchcount>", this.ResearchCount.ToString());
		}

		/// <summary>
		/// Removes the progress and research count text codes of a text (for content that isn't a research item).
		/// </summary>
		/// <param name="text">The text.</param>
		public static void ReplaceProgressCountsEmpty(UIContent text)
		{
			ResearchItem.ReplaceProgressCountsEmpty(text.mainContent);
			for (int i = 0; i < text.additionalContent.Count; i++)
			{
				ResearchItem.ReplaceProgressCountsEmpty(text.additionalContent[i]);
			}
		}

		/// <summary>
		/// Removes the progress and research count text codes of a text (for content that isn't a research item).
		/// </summary>
		/// <param name="text">The text.</param>
		public static void ReplaceProgressCountsEmpty(UIText text)
		{
			text.Replace("<progressmax2>", "");
			text.Replace("<progressmax1>", "");
			text.Replace("<progressmax>", "");
			text.Replace("<progress2>", "");
			text.Replace("<progress1>", "");
			text.Replace("<progress>", "");
			text.Replace("<researchcountmax>", "");
			text.Replace("<researchcount>", "");
		}

		/// <summary>
		/// Gets the preview of what researching the item gives a combatant (e.g. a learned ability).
		/// </summary>
		/// <param name="combatant">The combatant whose status is previewed.</param>
		/// <param name="selectedPreview">The preview selection.</param>
		/// <returns>The status preview, or <c>null</c>.</returns>
		public virtual StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return this.Setting.settings.GetPreview(this.Setting, combatant, selectedPreview);
		}

		/// <summary>
		/// Gets the UI of the item's research type for a UI key.
		/// </summary>
		/// <param name="uiKey">The UI key.</param>
		/// <returns>The UI (e.g. a prefab), or <c>null</c>.</returns>
		public virtual object GetResearchItemUI(string uiKey)
		{
			ResearchType type = this.tree.Setting.TypeData;
			if (type != null && type.ownResearchItemUI && type.researchItemUI != null)
			{
				return type.researchItemUI.Get(uiKey).Get();
			}
			return null;
		}


		/*
		============================================================================
		Content
		============================================================================
		*/
		/// <summary>
		/// Gets the ID of the item (its index in the tree).
		/// </summary>
		public virtual int ID
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Gets the name of the item.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.Setting.settings.GetName(this.Owner);
		}

		/// <summary>
		/// Gets the short name of the item.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.Setting.settings.GetShortName(this.Owner);
		}

		/// <summary>
		/// Gets the description of the item.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.Setting.settings.GetDescription(this.Owner);
		}

		/// <summary>
		/// Gets the icon text code of the item.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.Setting.settings.GetIconTextCode();
		}

		/// <summary>
		/// Gets the icon texture of the item.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.Setting.settings.GetIconTexture();
		}

		/// <summary>
		/// Gets the icon sprite of the item.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.Setting.settings.GetIconSprite();
		}

		/// <summary>
		/// Gets custom content of the item.
		/// </summary>
		/// <param name="contentKey">The key of the custom content.</param>
		/// <returns>The custom content.</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.Setting.settings.GetCustomContent(this.Owner, contentKey);
		}

		/// <summary>
		/// Gets the type content of the item (the content of its research item type).
		/// </summary>
		/// <returns>The type content.</returns>
		public virtual IContent GetTypeContent()
		{
			return this.Setting.settings.GetTypeContent();
		}


		/*
		============================================================================
		Save game
		============================================================================
		*/
		/// <summary>
		/// Saves the research state of the item.
		/// </summary>
		/// <returns>The data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("index", this.index);
			data.Set("researchCount", this.researchCount);
			data.Set("inResearch", this.inResearch);
			data.Set("progress", this.progress);
			data.Set("isNewContent", this.isNewContent);
			return data;
		}

		/// <summary>
		/// Loads the research state of the item.
		/// </summary>
		/// <param name="data">The data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get("researchCount", ref this.researchCount);
				data.Get("inResearch", ref this.inResearch);
				data.Get("progress", ref this.progress);
				data.Get("isNewContent", ref this.isNewContent);
			}
		}
	}
}
