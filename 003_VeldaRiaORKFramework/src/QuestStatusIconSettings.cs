/*
 * Picks the icon shown for a quest, letting each quest status (inactive, active, finished, failed)
 * replace the quest's own icon when its use flag is set. The three getters return a text code, a
 * texture or a sprite, but they share one decision. Only if the player holds the quest are the
 * statuses tested, in that fixed order, and the first status that applies with its flag on wins.
 * Otherwise the quest setting's own icon is returned.
 */
#pragma warning disable 0618

using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class QuestStatusIconSettings : BaseData
	{
		[EditorHelp("Unavailable Icon", "Select the icon that will be used if the quest is unavailable.", "")]
		[EditorFoldout("Unavailable Icon", "Optionally override the quest's icon if the quest is not available due to the quest's requirements.", "")]
		[EditorEndFoldout]
		[EditorCondition("useUnavailableIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> unavailableIcon;
		[EditorHelp("Use Unavailable Icon", "Use a different icon when the quest is unavailbale due to the quest's conditions.", "")]
		public bool useUnavailableIcon = false;

		/// <summary>
		/// Each status icon below is declared before its use flag, is shown only when that flag is
		/// on, and is read through its Current entry by the getters.
		/// </summary>
		[EditorHelp("Inactivate Icon", "Select the icon that will be used if the quest status is inactive.", "")]
		[EditorFoldout("Inactive Icon", "Optionally override the quest's icon if the quest status is inactive.", "")]
		[EditorEndFoldout]
		[EditorCondition("useInactiveIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> inactiveIcon;
		[EditorHelp("Use Inactive Icon", "Use a different icon when the quest status is inactive.", "")]
		public bool useInactiveIcon = false;

		[EditorHelp("Activate Icon", "Select the icon that will be used if the quest status is active.", "")]
		[EditorFoldout("Active Icon", "Optionally override the quest's icon if the quest status is active.", "")]
		[EditorEndFoldout]
		[EditorCondition("useActiveIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> activeIcon;
		[EditorHelp("Use Active Icon", "Use a different icon when the quest status is active.", "")]
		public bool useActiveIcon = false;

		[EditorHelp("Finished Icon", "Select the icon that will be used if the quest status is finished.", "")]
		[EditorFoldout("Finished Icon", "Optionally override the quest's icon if the quest status is finished.", "")]
		[EditorEndFoldout]
		[EditorCondition("useFinishedIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> finishedIcon;
		[EditorHelp("Use Finished Icon", "Use a different icon when the quest status is finished.", "")]
		public bool useFinishedIcon = false;

		[EditorHelp("Failed Icon", "Select the icon that will be used if the quest status is failed.", "")]
		[EditorFoldout("Failed Icon", "Optionally override the quest's icon if the quest status is failed.", "")]
		[EditorEndFoldout]
		[EditorCondition("useFailedIcon", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageData<IconContent> failedIcon;
		[EditorHelp("Use Failed Icon", "Use a different icon when the quest status is failed.", "")]
		public bool useFailedIcon = false;

		public QuestStatusIconSettings()
		{
		}

		/// <summary>
		/// Returns an override text code only when the player holds the quest and a status with its
		/// flag on applies; the checks run inactive, active, finished, failed and stop at the first
		/// hit. For example, a held active quest with useInactiveIcon on but useActiveIcon off
		/// fails the inactive branch because the quest is not inactive. It then fails the active
		/// branch because the flag is off, and if no later branch applies it returns the setting's
		/// own text code.
		/// </summary>
		public string GetIconTextCode(Quest quest)
		{
			if (ORK.Game.Quests.HasQuest(quest.Setting) == true)
			{
				if (quest.IsInactive() == true && this.useInactiveIcon == true)
				{
					return this.inactiveIcon.Current.textCode;
				}

				if (quest.IsActive() == true && this.useActiveIcon == true)
				{
					return this.activeIcon.Current.textCode;
				}

				if (quest.IsFinished() == true && this.useFinishedIcon == true)
				{
					return this.finishedIcon.Current.textCode;
				}

				if (quest.IsFailed() == true && this.useFailedIcon == true)
				{
					return this.failedIcon.Current.textCode;
				}
			}
		
			// Reached for quests the player does not hold and for held quests with no matching
			// enabled status.
			return quest.Setting.GetIconTextCode();
		}

		/// <summary>
		/// Same decision as GetIconTextCode, returning the texture of the chosen icon's image
		/// instead.
		/// </summary>
		public Texture GetIconTexture(Quest quest)
		{
			if (ORK.Game.Quests.HasQuest(quest.Setting) == true)
			{
				if (quest.IsInactive() == true && this.useInactiveIcon == true)
				{
					return this.inactiveIcon.Current.image.texture;
				}
				if (quest.IsActive() == true && this.useActiveIcon == true)
				{
					return this.activeIcon.Current.image.texture;
				}
				if (quest.IsFinished() == true && this.useFinishedIcon == true)
				{
					return this.finishedIcon.Current.image.texture;
				}
				if (quest.IsFailed() == true && this.useFailedIcon == true)
				{
					return this.failedIcon.Current.image.texture;
				}
			}

			return quest.Setting.GetIconTexture();
		}

		/// <summary>
		/// Virtual, so subclasses can change the sprite choice; the base follows the same status
		/// order and fallback as the other two getters.
		/// </summary>
		public virtual Sprite GetIconSprite(Quest quest)
		{
			if (ORK.Game.Quests.HasQuest(quest.Setting) == true)
			{
				if (quest.IsInactive() == true && this.useInactiveIcon == true)
				{
					return this.inactiveIcon.Current.image.sprite;
				}
				if (quest.IsActive() == true && this.useActiveIcon == true)
				{
					return this.activeIcon.Current.image.sprite;
				}
				if (quest.IsFinished() == true && this.useFinishedIcon == true)
				{
					return this.finishedIcon.Current.image.sprite;
				}
				if (quest.IsFailed() == true && this.useFailedIcon == true)
				{
					return this.failedIcon.Current.image.sprite;
				}
			}

			return quest.Setting.GetIconSprite();
		}
	}
}
