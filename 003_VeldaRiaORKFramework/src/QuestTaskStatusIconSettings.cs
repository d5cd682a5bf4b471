/*
 * Chooses the icon shown for a quest task, letting each task status replace the task's own icon
 * when its use flag is on. The text code, texture and sprite getters share one else-if chain over
 * inactive, active, finished and failed. Each returns the first enabled match and otherwise the
 * task setting's icon. Unlike the quest version, no check is made that the player holds the task,
 * and there is no unavailable icon.
 */
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class QuestTaskStatusIconSettings : BaseData
	{
		/// <summary>
		/// Each override icon is declared before its use flag and shown only while that flag is
		/// set; the getters read its Current entry.
		/// </summary>
		[EditorHelp("Inactivate Icon", "Select the icon that will be used if the task status is inactive.", "")]
		[EditorFoldout("Inactive Icon", "Optionally override the task's icon if the task status is inactive.", "")]
		[EditorEndFoldout]
		[EditorCondition("useInactiveIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> inactiveIcon;
		[EditorHelp("Use Inactive Icon", "Use a different icon when the task status is inactive.", "")]
		public bool useInactiveIcon = false;

		[EditorHelp("Activate Icon", "Select the icon that will be used if the task status is active.", "")]
		[EditorFoldout("Active Icon", "Optionally override the task's icon if the task status is active.", "")]
		[EditorEndFoldout]
		[EditorCondition("useActiveIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> activeIcon;
		[EditorHelp("Use Active Icon", "Use a different icon when the task status is active.", "")]
		public bool useActiveIcon = false;

		[EditorHelp("Finished Icon", "Select the icon that will be used if the task status is finished.", "")]
		[EditorFoldout("Finished Icon", "Optionally override the task's icon if the task status is finished.", "")]
		[EditorEndFoldout]
		[EditorCondition("useFinishedIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> finishedIcon;
		[EditorHelp("Use Finished Icon", "Use a different icon when the task status is finished.", "")]
		public bool useFinishedIcon = false;

		[EditorHelp("Failed Icon", "Select the icon that will be used if the task status is failed.", "")]
		[EditorFoldout("Failed Icon", "Optionally override the task's icon if the task status is failed.", "")]
		[EditorEndFoldout]
		[EditorCondition("useFailedIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> failedIcon;
		[EditorHelp("Use Failed Icon", "Use a different icon when the task status is failed.", "")]
		public bool useFailedIcon = false;

		public QuestTaskStatusIconSettings()
		{
		}

		/// <summary>
		/// An override needs both its status check and its flag to pass; with all four flags off,
		/// every branch fails and the task setting's own text code is returned whatever the status.
		/// </summary>
		public string GetIconTextCode(QuestTask task)
		{
			if (task.IsInactive() == true && this.useInactiveIcon == true)
			{
				return this.inactiveIcon.Current.textCode;
			}
			else if (task.IsActive() == true && this.useActiveIcon == true)
			{
				return this.activeIcon.Current.textCode;
			}
			else if (task.IsFinished() == true && this.useFinishedIcon == true)
			{
				return this.finishedIcon.Current.textCode;
			}
			else if (task.IsFailed() == true && this.useFailedIcon == true)
			{
				return this.failedIcon.Current.textCode;
			}

			// Reached when no enabled override matched the task's status.
			return task.Setting.GetIconTextCode();
		}

		/// <summary>
		/// Same chain as GetIconTextCode, returning the chosen icon image's texture or the
		/// setting's texture.
		/// </summary>
		public Texture GetIconTexture(QuestTask task)
		{
			if (task.IsInactive() == true && this.useInactiveIcon == true)
			{
				return this.inactiveIcon.Current.image.texture;
			}
			else if (task.IsActive() == true && this.useActiveIcon == true)
			{
				return this.activeIcon.Current.image.texture;
			}
			else if (task.IsFinished() == true && this.useFinishedIcon == true)
			{
				return this.finishedIcon.Current.image.texture;
			}
			else if (task.IsFailed() == true && this.useFailedIcon == true)
			{
				return this.failedIcon.Current.image.texture;
			}

			return task.Setting.GetIconTexture();
		}

		/// <summary>
		/// Virtual, letting subclasses change the sprite choice; the base keeps the same order and
		/// fallback.
		/// </summary>
		public virtual Sprite GetIconSprite(QuestTask task)
		{
			if (task.IsInactive() == true && this.useInactiveIcon == true)
			{
				return this.inactiveIcon.Current.image.sprite;
			}
			else if (task.IsActive() == true && this.useActiveIcon == true)
			{
				return this.activeIcon.Current.image.sprite;
			}
			else if (task.IsFinished() == true && this.useFinishedIcon == true)
			{
				return this.finishedIcon.Current.image.sprite;
			}
			else if (task.IsFailed() == true && this.useFailedIcon == true)
			{
				return this.failedIcon.Current.image.sprite;
			}

			return task.Setting.GetIconSprite();
		}
	}
}
