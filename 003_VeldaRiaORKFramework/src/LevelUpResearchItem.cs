/*
 * Raises the level or class level of one combatant, or of the members picked by a group scope, a
 * configured number of times when research finishes. If the dialogue option is on, the level ups
 * that return content are gathered into one list and shown after the optional schematic.
 * CanResearch uses the same scope and class-or-status choice: the single combatant must be below
 * max level, or any scoped member must be. Name, description, icon and custom content come from
 * the item's own language data, not from a referenced asset.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Level up research item.
	/// </summary>
	[EditorSettingInfo(name: "Level Up", description: "Increases the level or class level of the user or user's group.")]
	public class LevelUpResearchItem : BaseResearchItem
	{
		#region Variables
		[EditorHelp("Use Class Level", "Change the class level.\nIf the research tree was added by a class, the class's level will be changed.\nOtherwise, increases the combatant's class level (i.e. the combatant's current single-class).\nLeveling up the class of multiple combatants (via 'Combatant Scope' not being set to 'Current'), increases the current single-class of the combatants.", "")]
		[EditorFoldout("Level Up Settings", "Define the level up that will happen.")]
		public bool useClassLevel = false;
		
		[EditorHelp("Show Level Up Dialogue", "Show the standalone level up dialogue defined in 'Battles > Battle End' for each level up.", "")]
		public bool showDialogue = false;
		
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n- Current: The combatant itself.\n- Battle: The members of the combatant's battle group.\n- Group: All members of the combatant's group (in the order they joined).\n- Non Battle: The members not in the combatant's battle group.\n- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		
		[EditorHelp("Level Change", "Define the number of levels the combatant's level will increase.\nThe minimum value is 1.", "")]
		[EditorSeparator]
		[EditorEndFoldout]
		public FloatValue<GameObjectSelection> change = new FloatValue<GameObjectSelection>(1);
		
		[EditorFoldout("Content Information", "Define the name, description and icon " +
			"of this research item.")]
		public LanguageData<ContentInformation> languageContent =
			new LanguageData<ContentInformation>();

		[EditorFoldout("Custom Content", "Custom content information can be " +
			"displayed via text codes.")]
		[EditorArray("Add Custom Content", "Adds a custom content information.", "",
			"Remove", "Removes this custom content", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Custom Content",
			"Custom content can be displayed via text codes using the content key.", ""})]
		[EditorEndFoldout(2)]
		public CustomContentInformation[] customContent = new CustomContentInformation[0];
		#endregion
		
		#region Implemented Methods
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return this.useClassLevel == true ? "Class Level" : "Level";
		}
		
		/// <summary>
		/// Call when the research has been finished.
		/// </summary>
		/// <param name="researchItem">The research item.</param>
		/// <param name="combatant">The combatant.</param>
		public override void ResearchFinished(ResearchItem researchItem, Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			// The cast truncates: 2.7 gives 2 level ups, and 0.5 gives 0, which the next check
			// raises to 1.
			var change = (int)this.change.GetValue(combatant.Call);
			if (change < 1)
			{
				change = 1;
			}
			
			// The list exists only when the dialogue is on. LevelUp adds to it only under the same
			// flag, so the null list is never touched.
			var levelUp = this.showDialogue == true ? new List<KeyValuePair<Combatant, UIContent>>() : null;
			if (this.combatantScope == MenuCombatantScope.Current)
			{
				// Only the Current scope passes the research item, which lets LevelUp find a class
				// instance through the research tree.
				for (int i = 0; i < change; ++i)
				{
					this.LevelUp(researchItem, combatant, levelUp);
				}
			}
			else
			{
				// Members get a null research item, so a class level up goes to each member's own
				// current class. For example, 3 members with a change of 2 make 6 LevelUp calls.
				var members = new List<Combatant>();
				combatant.Group.GetMembers(this.combatantScope, ref members);
				
				for (int j = 0; j < members.Count; ++j)
				{
					for (int i = 0; i < change; ++i)
					{
						this.LevelUp(null, members[j], levelUp);
					}
				}
			}

			// The schematic runs once, after all level ups, with the researching combatant passed
			// as both combatant arguments.
			if (schematicAsset != null)
			{
				Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
			
			// The count check skips an empty dialogue when no level up returned content.
			if (this.showDialogue == true && levelUp.Count > 0)
			{
				ORK.BattleEnd.levelUpDialogue.Show(levelUp, null);
			}
		}
		
		/// <summary>
		/// Levels up.
		/// </summary>
		protected virtual void LevelUp(ResearchItem researchItem, Combatant combatant,
			List<KeyValuePair<Combatant, UIContent>> levelUp)
		{
			UIContent content = null;
			if (this.useClassLevel == true)
			{
				// The tree's class instance is used when the tree was learned by a class.
				// Otherwise the combatant's current class is leveled.
				var classInstance = researchItem != null ? researchItem.ResearchTree.GetLearnedByClassInstance() : null;
				if (classInstance != null)
				{
					// The return value of this call is not kept, so this branch adds no dialogue
					// entry.
					classInstance.ForceLevelUp();
				}
				else
				{
					content = combatant.Class.ForceLevelUp();
				}
			}
			else
			{
				content = combatant.Status.ForceLevelUp();
			}
			
			// A null content, from the class instance branch or from a level up that returned
			// nothing, adds no entry.
			if (this.showDialogue == true && content != null)
			{
				levelUp.Add(new KeyValuePair<Combatant, UIContent>(combatant, content));
			}
		}
		
		/// <summary>
		/// Gets whether the specified user can research the item.
		/// </summary>
		/// <returns><c>true</c>, if research item can be learned, <c>false</c> otherwise.</returns>
		/// <param name="researchItem">The research item.</param>
		/// <param name="combatant">The combatant.</param>
		public override bool CanResearch(ResearchItem researchItem, Combatant combatant)
		{
			if (this.combatantScope == MenuCombatantScope.Current)
			{
				if (this.useClassLevel == true)
				{
					// This makes the same class choice as LevelUp, so the max level test matches
					// the class that would be raised.
					var classInstance = researchItem.ResearchTree.GetLearnedByClassInstance();
					return (classInstance != null ? !classInstance.IsMaxLevel :
						!combatant.Class.IsMaxLevel);
				}
				return !combatant.Status.IsMaxLevel;
			}
			
			// Research is allowed as soon as one member is below max level. ResearchFinished still
			// calls LevelUp for every member in the scope.
			var members = new List<Combatant>();
			combatant.Group.GetMembers(this.combatantScope, ref members);
			
			for (int i = 0; i < members.Count; ++i)
			{
				if (this.useClassLevel == true)
				{
					if (members[i].Class.IsMaxLevel == false)
					{
						return true;
					}
				}
				else
				{
					if (members[i].Status.IsMaxLevel == false)
					{
						return true;
					}
				}
			}
			// Reached when the scope has no members or every member is at max level.
			return false;
		}
		#endregion
		
		#region Content Checks
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			return (string)this.languageContent.Current.name;
		}
		
		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public override string GetShortName()
		{
			return this.languageContent.Current.ShortName;
		}
		
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			return (string)this.languageContent.Current.description;
		}
		
		/// <summary>
		/// Gets the icon sprite of an icon, null if unsupported.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public override Sprite GetIconSprite()
		{
			return this.languageContent.Current.icon.image.sprite;
		}
		
		/// <summary>
		/// Gets the icon texture of an icon, null if unsupported.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public override Texture GetIconTexture()
		{
			return this.languageContent.Current.icon.image.texture;
		}
		
		/// <summary>
		/// Gets the text code of an icon.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public override string GetIconTextCode()
		{
			return this.languageContent.Current.icon.textCode;
		}

		/// <summary>
		/// Gets a custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public override string GetCustomContent(string contentKey)
		{
			// The search runs in order, so the first entry with a matching key wins and later
			// duplicates are ignored.
			for (int i = 0; i < this.customContent.Length; ++i)
			{
				if (this.customContent[i].contentKey == contentKey)
				{
					return (string)this.customContent[i].content.Current;
				}
			}
			// The result is an empty string when no key matches, including when the array is
			// empty.
			return "";
		}
		#endregion
	}
}
