/*
 * Produces the HUD text for a single quest reward entry and keeps it updated when data changes.
 * GetContent reads the HUDQuestRewardWrapper from call.User and filters it by reward type. It then
 * fills the current language's text template with the reward's content, quantity and special
 * codes, and returns null for anything filtered out. Register subscribes notify to the variable
 * handlers the text uses and to quest changes, recording the handlers in unregisterHandlers.
 * Unregister needs that same list to detach them.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDQuestRewardTextSettings : BaseData, IHUDTextSettings
	{
		[EditorHelp("Show Experience", "Experience rewards will be displayed.")]
		public bool showExperience = true;
		
		[EditorHelp("Show Normal SV", "Normal status value rewards will be displayed.")]
		public bool showNormalSV = true;
		
		[EditorHelp("Show Items", "Item rewards will be displayed.")]
		public bool showItems = true;
		
		[EditorHelp("Use Content Icon", "Use the icon of the reward.")]
		[EditorSeparator()]
		public bool useContentIcon = true;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorSeparator()]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name> <quantity>");
		
		[EditorHelp("Use Time Update", "Automatically update the content in regular intervals.\nE.g. enable this to update displayed game time via text code.")]
		[EditorSeparator()]
		public bool useTimeUpdate = false;
		
		[EditorHelp("Update Every (s)", "The time in seconds between updates to the text.")]
		[EditorLimit(0f)]
		[EditorIndent()]
		[EditorCondition("useTimeUpdate", true)]
		[EditorEndCondition()]
		public float updateEvery = 0.1f;
		
		[EditorSeparator()]
		[EditorTitleLabel("Variable Origin")]
		public VariableOrigin<GameObjectSelection> variableOrigin = new VariableOrigin<GameObjectSelection>();
		
		public HUDQuestRewardTextSettings()
		{
		}

		public virtual bool HasTimeUpdate
		{
			get { return this.useTimeUpdate; }
		}

		public virtual float UpdateEvery
		{
			get { return this.updateEvery; }
		}
		
		protected virtual bool CheckRequirement(HUDQuestRewardWrapper reward)
		{
			// Each flag admits one reward type. A reward whose type flag is off yields false, and
			// GetContent then returns null.
			return (this.showExperience && reward.Type == HUDQuestRewardWrapper.RewardType.Experience)
				|| (this.showNormalSV && reward.Type == HUDQuestRewardWrapper.RewardType.NormalSV)
				|| (this.showItems && reward.Type == HUDQuestRewardWrapper.RewardType.Item);
		}

		public virtual UIText GetContent(DataCall call)
		{
			// A call whose user is not a reward wrapper produces no text.
			HUDQuestRewardWrapper reward = call.User as HUDQuestRewardWrapper;
			
			if (reward != null && this.CheckRequirement(reward))
			{
				UIText c = this.text.Current;

				c.ReplaceContent(reward);
				if (this.useContentIcon)
				{
					c.UseContentIcons(reward);
				}
				c.Replace("<quantity>", reward.Quantity);
				// Special text codes are resolved against the first handler of the variable
				// origin.
				c.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				
				// The icon texture and sprite are only taken from the reward when useContentIcon
				// is enabled.
				if (this.useContentIcon)
				{
					c.texture = reward.GetIconTexture();
					c.sprite = reward.GetIconSprite();
				}
				
				return c;
			}
			else
			{
				return null;
			}
		}

		public virtual List<VariableHandler> GetUsedHandlers(DataCall call)
		{
			// Handlers are returned only if the current text uses the variable text code.
			// Otherwise null is returned and Register subscribes only to quest changes.
			if (this.text.Current.text.Contains(TextCode.Variable))
			{
				return this.variableOrigin.GetHandlers(call);
			}
			else
			{
				return null;
			}
		}

		public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			var list = this.GetUsedHandlers(call);
			
			if (list != null)
			{
				for (int n = 0; n < list.Count; n++)
				{
					// The Contains check keeps notify from being attached twice to the same
					// handler when Register runs again with the same list.
					if (!unregisterHandlers.Contains(list[n]))
					{
						list[n].Changed += notify;
						unregisterHandlers.Add(list[n]);
					}
				}
				// The list from GetHandlers is handed back to the pool after its entries have been
				// copied into unregisterHandlers.
				Maki.Pooling.VariableHandlerLists.Add(list);
			}
			
			// Quest changes trigger notify whether or not the text uses variables.
			ORK.Game.Quests.Changed += notify;
			
			if (this.HasTimeUpdate)
			{
				// isTimeUpdate is only ever set to true here, never reset. A caller that combines
				// several settings therefore gets true if any of them asks for time updates.
				isTimeUpdate = true;
			}
		}

		/// <summary>
		/// Removes notify from every handler in the list and from quest changes, and empties the
		/// list.
		/// </summary>
		public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			if (unregisterHandlers != null)
			{
				for (int n = 0; n < unregisterHandlers.Count; n++)
				{
					unregisterHandlers[n].Changed -= notify;
				}
				unregisterHandlers.Clear();
			}
			
			// This runs outside the null check, so the quest subscription is removed even when no
			// handler list is given.
			ORK.Game.Quests.Changed -= notify;
		}
	}
}
