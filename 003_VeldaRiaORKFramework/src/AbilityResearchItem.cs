using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
#pragma warning disable 0162 // unreachable code detected
	/// <summary>
	/// Learns an ability to the combatant.
	/// </summary>
	[EditorSettingInfo("Ability",
		"Learns an ability to the user.")]
	public class AbilityResearchItem : BaseResearchItem
	{
		/// <summary>
		/// The dummy shortcut.
		/// </summary>
		private AbilityShortcut dummyShortcut;

		/// <summary>
		/// The ability that will be learned.
		/// </summary>
		[EditorHelp("Ability", "Select the ability that will be used."), EditorFoldout("Ability Settings", "Define the ability that will be learned.")]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();

		/// <summary>
		/// Use the next level of the ability.
		/// </summary>
		[EditorHelp("Next Level", "Learn the next level of the ability.\n" +
			"If the ability isn't yet learned, it'll learn the 1st level.")]
		public bool nextLevel = false;

		/// <summary>
		/// The level.
		/// </summary>
		[EditorHelp("Ability Level", "Define the level of the ability that will be used.")]
		[EditorLimit(1),
		EditorCondition("nextLevel", false), EditorEndCondition]
		public int level = 1;

		/// <summary>
		/// Learn the ability by the combatant class.
		/// </summary>
		[EditorHelp("Learn By Class", "The ability is learned by the class the research tree was added by.\n" +
		"If the research tree wasn't added by a class (or the class is no longer added to the combatant), " +
		"the combatant will learn the ability."), EditorSeparator]
		public bool learnByClass = false;

		/// <summary>
		/// Is a shared combat ability.
		/// </summary>
		[EditorHelp("Group Ability", "The ability will be learned by the group, i.e. all group members will have access to it.\n" +
			"If disabled, only one combatant learns the ability.")]
		public bool isGroupAbility = false;

		/// <summary>
		/// Show notification.
		/// </summary>
		[EditorHelp("Show Notification", "Learning the ability will display a notification.")]
		public bool showNotification = true;

		/// <summary>
		/// Show console.
		/// </summary>
		[EditorHelp("Show Console", "Learning the ability will be displayed in the console."), EditorEndFoldout]
		public bool showConsole = true;

		/// <summary>
		/// Override name and icon of researched ability.
		/// </summary>
		[EditorFoldout("Override Content", "Optionally override the name, description or icon of the researched ability.", initialState = false),
		EditorEndFoldout]
		public OverrideLanguageContent overrideContent = new OverrideLanguageContent();

		/// <summary>
		/// Initializes a new instance of the <see cref="AbilityResearchItem"/> class.
		/// </summary>
		public AbilityResearchItem() { }

		/// <summary>
		/// Returns the display text.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			if (this.ability.StoredAsset != null)
			{
				// A next-level entry has no single level to name, so it shows the ability with a
				// marker instead of a level-specific name.
				return (this.nextLevel) ? this.ability.ToString() + " (next level)" :
					this.ability.StoredAsset.Settings.GetName(this.level);
			}
			return "Ability";
		}

		/// <summary>
		/// Check if the research is finished when enabling the research tree.
		/// </summary>
		/// <param name="researchItem">The research item.</param>
		/// <param name="combatant">The combatant.</param>
		public override bool InitialFinishedCheck(ResearchItem researchItem, Combatant combatant)
		{
			if (this.ability.StoredAsset != null)
			{
				// Learn By Class falls back to the combatant, or its group, when the tree wasn't
				// added by a class and so no class instance is returned.
				var classInstance = (this.learnByClass) ? researchItem.ResearchTree.GetLearnedByClassInstance() : null;
				if (classInstance != null)
				{
					// For next-level entries the check asks for the highest level, so the research
					// only counts as finished once the ability is maxed. For example, with 3
					// levels it is finished only when level 3 is learned.
					return (this.nextLevel) ?
						classInstance.HasLearnedAbility(this.ability.StoredAsset.Settings,
							this.ability.StoredAsset.Settings.level.Length, this.isGroupAbility) :
						classInstance.HasLearnedAbility(this.ability.StoredAsset.Settings,
							this.level, this.isGroupAbility);
				}
				else if (this.isGroupAbility)
				{
					return (this.nextLevel) ?
						combatant.Group.Abilities.HasLearned(this.ability.StoredAsset.Settings,
							this.ability.StoredAsset.Settings.level.Length) :
						combatant.Group.Abilities.HasLearned(this.ability.StoredAsset.Settings,
							this.level);
				}
				return (this.nextLevel) ?
					combatant.Abilities.HasLearned(this.ability.StoredAsset.Settings,
						this.ability.StoredAsset.Settings.level.Length) :
					combatant.Abilities.HasLearned(this.ability.StoredAsset.Settings,
						this.level);
			}
			// Without a selected ability nothing can have been learned, so the research is never
			// finished up front.
			return false;
		}

		/// <summary>
		/// Research only once.
		/// </summary>
		/// <value><c>true</c> if research once; otherwise, <c>false</c>.</value>
		public override bool ResearchOnce
		{
			// A fixed level is learned once. Next-level entries repeat, one level per run, limited
			// by the managed research count.
			get { return !this.nextLevel; }
		}

		/// <summary>
		/// Sets if the research times should be hidden in the inspector.
		/// </summary>
		/// <value>
		/// <c>true</c> if hide research times limit; otherwise, <c>false</c>.
		/// </value>
		public override bool HideResearchTimesLimit
		{
			// The number of research runs comes from ResearchOnce or the managed count, so the
			// editor's times limit is never used.
			get { return true; }
		}

		/// <summary>
		/// Gets if the researching count is managed.
		/// </summary>
		/// <value>
		/// <c>true</c> if is managed research count; otherwise, <c>false</c>.
		/// </value>
		public override bool IsManagedResearchCount
		{
			get { return this.nextLevel; }
		}

		/// <summary>
		/// Gets the managed research count.
		/// </summary>
		/// <returns>
		/// The managed research count.
		/// </returns>
		/// <param name='owner'>
		/// The owner that determines the research count.
		/// </param>
		public override int GetManagedResearchCount(Combatant owner)
		{
			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				// The managed count is the level the owner already has. For example, if level 2 is
				// learned, the next level is 3 and the count is 2.
				var shortcut = owner.Abilities.GetLearned(this.ability.StoredAsset.Settings);
				return (shortcut != null) ? shortcut.Level : 0;
			}
			return 0;
		}

		/// <summary>
		/// Returns the available times of this research.
		/// </summary>
		/// <returns>
		/// The research times available.
		/// </returns>
		/// <param name='owner'>
		/// The owner that determines the research times.
		/// </param>
		public override int GetManagedResearchTimes(Combatant owner)
		{

			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				// Next-level research can run once per ability level, so the times equal the level
				// count. Research stops when the count reaches it.
				return this.ability.StoredAsset.Settings.level.Length;
			}
			return 0;
		}

		/// <summary>
		/// Learns the ability.
		/// </summary>
		/// <param name="researchItem">The research item.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="schematicAsset">The schematic.</param>
		public override void ResearchFinished(ResearchItem researchItem, Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			if (this.ability.StoredAsset != null)
			{
				var classInstance = (this.learnByClass) ? researchItem.ResearchTree.GetLearnedByClassInstance() : null;
				if (classInstance != null)
				{
					if (this.nextLevel)
					{
						var learnedAbility = classInstance.GetLearned(this.ability.StoredAsset.Settings);
						// The next level here comes from the class instance's own learned ability.
						// The other branches read the combatant's abilities through GetNextLevel.
						classInstance.LearnAbility(this.ability.StoredAsset.Settings,
							(learnedAbility != null) ? learnedAbility.Level + 1 : 1,
							0, false, this.isGroupAbility, this.showNotification, this.showConsole);
					}
					else
					{
						classInstance.LearnAbility(this.ability.StoredAsset.Settings,
							this.level, 0, false, this.isGroupAbility,
							this.showNotification, this.showConsole);
					}
				}
				else if (this.nextLevel)
				{
					ORK.Access.Combatant.LearnAbility(combatant, this.isGroupAbility,
						this.ability.StoredAsset.Settings, this.GetNextLevel(combatant),
						this.showNotification, this.showConsole);
				}
				else
				{
					ORK.Access.Combatant.LearnAbility(combatant, this.isGroupAbility,
						this.ability.StoredAsset.Settings, this.level,
						this.showNotification, this.showConsole);
				}
			}
			if (schematicAsset != null)
			{
				// The lookup runs after learning, so the schematic gets the combatant's newly
				// learned level. It gets null data when the combatant holds no such ability.
				var shortcut = (this.ability.StoredAsset != null) ?
					combatant.Abilities.GetLearned(this.ability.StoredAsset.Settings) : null;
				Schematic.Play(schematicAsset, this, null, combatant, combatant,
					true, null, (shortcut != null) ? shortcut.GetSelectedData() : null);
			}
		}

		/// <summary>
		/// Returns the level that will be learned (keeping the max).
		/// </summary>
		/// <returns>The next level.</returns>
		/// <param name="combatant">The combatant.</param>
		protected virtual int GetNextLevel(Combatant combatant)
		{
			if (this.ability.StoredAsset != null)
			{
				var shortcut = (combatant.Abilities.GetLearned(this.ability.StoredAsset.Settings));
				// A missing shortcut means the ability isn't learned yet, so the first level (1)
				// is returned.
				return (shortcut != null) ?
					Mathf.Min(shortcut.Level + 1, this.ability.StoredAsset.Settings.level.Length) : 1;
			}
			return 1;
		}

		/// <summary>
		/// Checks if the specified ability can be researched.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <returns></returns>
		public virtual bool CanResearch(AbilityShortcut ability)
		{
			if (this.ability.Is(ability.Setting))
			{
				// A fixed level is only researchable directly above the given level. For example,
				// level 3 needs the shortcut at level 2. Next-level entries accept any level.
				return this.nextLevel || this.level == ability.Level + 1;
			}
			return false;
		}

		/// <summary>
		/// Gets the shortcut.
		/// </summary>
		/// <value>The shortcut.</value>
		public virtual AbilityShortcut Shortcut
		{
			get
			{
				// The dummy is created once and cached. Next-level entries use level 1, because
				// the real level depends on the owner.
				if (this.dummyShortcut == null &&
					this.ability.StoredAsset != null)
				{
					this.dummyShortcut = new AbilityShortcut(this.ability.StoredAsset.Settings,
						(this.nextLevel) ? 1 : this.level, AbilityState.None);
				}
				return this.dummyShortcut;
			}
		}

		/// <summary>
		/// Gets the ID of the researched data.
		/// </summary>
		/// <value>The researched data ID.</value>
		public override int ID
		{
			get { return (this.ability.StoredAsset != null) ? this.ability.StoredAsset.Settings.ID : -1; }
		}

		/// <summary>
		/// Gets the researched name (runtime).
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			// During play the name comes from the cached shortcut and can be overridden. In the
			// editor it is read from the ability settings without the override.
			if (Application.isPlaying)
			{
				var name =
					(this.Shortcut != null) ? this.Shortcut.GetName() : "";
				if (this.overrideContent.ownName)
				{
					name = this.overrideContent.GetName(name);
				}
				return name;
			}
			return (this.ability.StoredAsset != null) ?
				(this.nextLevel) ? this.ability.StoredAsset.Settings.GetName() :
					this.ability.StoredAsset.Settings.GetName(this.level) : "";
		}
		
		/// <summary>
		/// Returns the researched name (runtime or for the queue).
		/// </summary>
		/// <param name="owner">The owner of the ability.</param>
		/// <returns>The name.</returns>
		public override string GetName(Combatant owner)
		{
			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				// A fresh shortcut is built at the owner's next level, because the cached dummy is
				// always level 1 for next-level entries.
				var name = new AbilityShortcut(this.ability.StoredAsset.Settings,
					this.GetNextLevel(owner),
					AbilityState.None).GetName();
				if (this.overrideContent.ownName)
				{
					name = this.overrideContent.GetName(name);
				}
				return name;
			}
			return this.GetName();
		}
		
		/// <summary>
		/// Gets the researched short name (runtime).
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetShortName()
		{
			var name =
				(this.Shortcut != null) ? this.Shortcut.GetShortName() : "";
			if (this.overrideContent.ownShortName)
			{
				name = this.overrideContent.GetShortName(name);
			}
			return name;
		}
		
		/// <summary>
		/// Returns the researched short name (runtime or for the queue).
		/// </summary>
		/// <param name="owner">The owner of the ability.</param>
		/// <returns>The name.</returns>
		public override string GetShortName(Combatant owner)
		{
			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				var name = new AbilityShortcut(this.ability.StoredAsset.Settings,
					this.GetNextLevel(owner),
					AbilityState.None).GetShortName();
				if (this.overrideContent.ownShortName)
				{
					name = this.overrideContent.GetShortName(name);
				}
				return name;
			}
			return this.GetShortName();
		}

		/// <summary>
		/// Gets the researched description (runtime).
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			var description =
				(this.Shortcut != null) ? this.Shortcut.GetDescription() : "";
			if (this.overrideContent.ownDescription)
			{
				description = this.overrideContent.GetDescription(description);
			}
			return description;
		}
		
		/// <summary>
		/// Returns the researched description (runtime or for the queue).
		/// </summary>
		/// <param name="owner">The owner of the ability.</param>
		/// <returns>The description.</returns>
		public override string GetDescription(Combatant owner)
		{
			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				var description = new AbilityShortcut(this.ability.StoredAsset.Settings,
					this.GetNextLevel(owner),
					AbilityState.None).GetDescription();
				if (this.overrideContent.ownDescription)
				{
					description = this.overrideContent.GetDescription(description);
				}
				return description;
			}
			return this.GetDescription();
		}
		
		/// <summary>
		/// Gets the researched icon text code (runtime).
		/// </summary>
		/// <returns>The icon's text code.</returns>
		public override string GetIconTextCode()
		{
			var icon =
				(this.Shortcut != null) ? this.Shortcut.GetIconTextCode() : "";
			if (this.overrideContent.ownIcon)
			{
				// An enabled icon override replaces the ability's icon, even when a shortcut
				// exists.
				icon = this.overrideContent.icon.Current.textCode;
			}
			return icon;
		}
		
		/// <summary>
		/// Gets the researched icon's texture (runtime).
		/// </summary>
		/// <returns>The icon's texture;</returns>
		public override Texture GetIconTexture()
		{
			Texture icon =
				(this.Shortcut != null) ? this.Shortcut.GetIconTexture() : null;
			if (this.overrideContent.ownIcon)
			{
				icon = this.overrideContent.icon.Current.image.texture;
			}
			return icon;
		}
		
		/// <summary>
		/// Gets the researched icon's sprite (runtime).
		/// </summary>
		/// <returns>The icon's sprite;</returns>
		public override Sprite GetIconSprite()
		{
			Sprite icon =
				(this.Shortcut != null) ? this.Shortcut.GetIconSprite() : null;
			if (this.overrideContent.ownIcon)
			{
				icon = this.overrideContent.icon.Current.image.sprite;
			}
			return icon;
		}
		
		/// <summary>
		/// Gets the content by its key (runtime).
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		/// <returns>The content.</returns>
		public override string GetCustomContent(string contentKey)
		{
			// Any override entries route the lookup through the override content, which also
			// receives the ability's own custom content.
			if (this.overrideContent.customContent.Length > 0)
			{
				return this.overrideContent.GetCustomContent(contentKey,
					this.Shortcut.Setting.customContent);
			}
			return (this.Shortcut != null) ? this.Shortcut.GetCustomContent(contentKey) : "";
		}
		
		/// <summary>
		/// Gets the content by its key (runtime or in queue).
		/// </summary>
		/// <param name="owner">The owner of the research.</param>
		/// <param name="contentKey">The content key.</param>
		/// <returns>The content.</returns>
		public override string GetCustomContent(Combatant owner, string contentKey)
		{
			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				// A fresh shortcut at the owner's next level provides the level-specific content.
				return new AbilityShortcut(this.ability.StoredAsset.Settings,
					this.GetNextLevel(owner),
					AbilityState.None).GetCustomContent(contentKey);
			}
			return this.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the content of the research type, that is used when displaying researched items.
		/// </summary>
		/// <returns>The content of the research type.</returns>
		public override IContent GetTypeContent()
		{
			return (this.ability.StoredAsset != null) ? 
				this.ability.StoredAsset.Settings.GetTypeContent() : null;
		}

		/// <summary>
		/// Gets the move's portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">The portrait type.</param>
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if (this.ability.StoredAsset != null)
			{
				if (this.nextLevel)
				{
					return this.ability.StoredAsset.Settings.GetPortrait(portraitType);
				}
				else
				{
					// Levels start at 1 while the portrait index starts at 0, so level 1 uses
					// index 0.
					return this.ability.StoredAsset.Settings.GetPortrait(portraitType, this.level - 1);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the research item preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="setting">The settings.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="selectedPreview">The preview selection.</param>
		public override StatusPreview GetPreview(ResearchItemSetting setting, Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview preview = null;
			if (this.nextLevel && this.ability.StoredAsset != null)
			{
				preview = new AbilityShortcut(this.ability.StoredAsset.Settings,
					this.GetNextLevel(combatant),
					AbilityState.None).GetPreview(combatant, selectedPreview);
			}
			else
			{
				preview = (this.Shortcut != null) ?
					this.Shortcut.GetPreview(combatant, selectedPreview) : null;
			}
			// The cost preview is added after the ability preview is built, for both branches.
			setting.GetCostPreview(combatant, preview);
			return preview;
		}
		
		/// <summary>
		/// Gets the shortcut from the user.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">The user of the move.</param>
		public override IShortcut GetShortcutFromUser(Combatant combatant)
		{
			if (this.ability.StoredAsset != null)
			{
				if (this.nextLevel)
				{
					// Next-level entries accept the ability at any level. Fixed entries need
					// exactly the configured level.
					return combatant.Abilities.Get(this.ability.StoredAsset.Settings, true);
				}
				else
				{
					return combatant.Abilities.Get(this.ability.StoredAsset.Settings, this.level, true);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the dummy version of the learned shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		public override IShortcut GetShortcut()
		{
			return this.Shortcut;
		}

		/// <summary>
		/// Gets the ability types.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="useIn">Use in situation.</param>
		public override void GetAbilityType(ref System.Collections.Generic.List<AbilityType> list, UseableIn useIn)
		{
			if (this.ability.StoredAsset != null)
			{
				var ability = this.ability.StoredAsset.Settings;
				// The type is added only once, and only when the ability can be used in the given
				// situation.
				if (ability != null && ability.TypeData != null && !list.Contains(ability.TypeData) &&
					ability.IsUseable(useIn))
				{
					list.Add(ability.TypeData);
				}
			}
		}
		
		/// <summary>
		/// Gets the ability types including its parent type.
		/// </summary>
		/// <param name="parentType">The parent ability type.</param>
		/// <param name="list">The list.</param>
		/// <param name="useIn">Use in situation.</param>
		public override void GetAbilityType(AbilityType parentType, ref System.Collections.Generic.List<AbilityType> list, UseableIn useIn)
		{
			if (this.ability.StoredAsset != null)
			{
				var ability = this.ability.StoredAsset.Settings;
				if (ability != null && ability.TypeData != null && !list.Contains(ability.TypeData) &&
					ability.IsUseable(useIn))
				{
					// The type adds itself together with its parent types to the list, so the list
					// is not appended directly.
					ability.TypeData.AddTypeToList(parentType, ref list);
				}
			}
		}
	}
#pragma warning restore 0162
}
