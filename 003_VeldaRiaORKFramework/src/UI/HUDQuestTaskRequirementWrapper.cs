using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Content wrapper for quest task requirements
	/// </summary>
	public class HUDQuestTaskRequirementWrapper : IContent, ITypeContent, IPortraitContent
	{
		/// <summary>
		/// Every display call below is forwarded to content. content must not be null, or each of
		/// those calls throws.
		/// </summary>
		protected QuestTask task;
		protected IContent content;
		/// <summary>
		/// This default never takes effect, because the constructor always overwrites it.
		/// </summary>
		protected QuestTaskRequirementType type = QuestTaskRequirementType.FinishedTask;

		protected int count = 0;
		/// <summary>
		/// Stored as given, with no check that count stays at or below maxCount. For example, 3 and
		/// 5 show three of five required.
		/// </summary>
		protected int maxCount = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.HUDQuestTaskRequirementWrapper"/> class.
		/// </summary>
		/// <param name="task">Task.</param>
		/// <param name="type">Type.</param>
		/// <param name="content">Content.</param>
		/// <param name="count">Count.</param>
		/// <param name="maxCount">MaxCount.</param>
		public HUDQuestTaskRequirementWrapper(QuestTask task, 
			QuestTaskRequirementType type,
			IContent content,
			int count, 
			int maxCount)
		{
			this.task = task;
			this.type = type;
			this.content = content;
				
			this.count = count;
			this.maxCount = maxCount;
		}

		/// <summary>
		/// Gets the task.
		/// </summary>
		/// <value>The task.</value>
		public virtual QuestTask Task
		{
			get
			{
				return this.task;
			}
		}
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
		public virtual QuestTaskRequirementType Type
		{
			get
			{
				return this.type;
			}
		}
        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
		public virtual IContent Content
		{
			get
			{
				return content;
			}
		}
		
		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public virtual int Count
		{
			get
			{
				return this.count;
			}
		}
		/// <summary>
		/// Gets the max count.
		/// </summary>
		/// <value>The max count.</value>
		public virtual int MaxCount
		{
			get
			{
				return this.maxCount;
			}
		}
		
		/// <summary>
		/// Gets the database ID of the content.
		/// </summary>
		/// <value>The ID.</value>
		public virtual int ID
		{
			get
			{
				// This is the ID of the wrapped content, not of the quest task.
				return this.content.ID;
			}
		}
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.content.GetName();
		}
		/// <summary>
		/// Gets the shortened name.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.content.GetShortName();
		}
		/// <summary>
		///  Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.content.GetDescription();
		}
		/// <summary>
        /// Gets the icon sprite.
        /// </summary>
        /// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.content.GetIconSprite();
		}
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.content.GetIconTexture();
		}
		/// <summary>
        /// Gets the icon text code.
        /// </summary>
        /// <returns>The icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.content.GetIconTextCode();
		}
		/// <summary>
        /// Gets a custom content.
        /// </summary>
        /// <returns>The custom content.</returns>
        /// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.content.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <returns>The type content.</returns>
		public virtual IContent GetTypeContent()
		{
			// Resolved from the wrapped content. The task does not affect the result.
			return TypeContentHelper.Get(this.content);
		}
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
        /// <param name="portraitType">Portrait type.</param>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Also resolved from the wrapped content. Task, type and counts play no part.
			return PortraitContentHelper.Get(this.content, portraitType);
		}
	}
}
