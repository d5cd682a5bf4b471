using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <title>Learn Ability Setting</title>
	/// <description>
	/// This class stores a list of abilities that is learned automatically as the combatant reaches
	/// levels that are defined by the setting.<br>
	/// You can add additional abilities through the <b>Add Ability</b> button.
	/// <br>
	/// <br><see cref="LearnAbility"/> <see cref="LearnResearchTree"/>
	/// </description>
	public class LearnAbilitySetting: BaseData
	{
		/// <summary>
		/// All abilities that should be learned are stored here.
		/// </summary>
		[EditorHelp("Ability Development", "Select the abiltiy development the class/combatant will use.\n"
			+ "You can add additional abilities through the 'Add Ability' button.", "")]
		[EditorFoldout("Ability Development", "Abilities can be learned automatically on base/class level ups.", "")]
		[EditorArray("Add Abilty Development", "Adds an ability development to this combatant.", "",
			"Remove", "Removes the ability development.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Ability Development",
			"Select the ability development that will be used.", "" })]
		public AssetSelection<AbilityDevelopmentAsset>[] abilityDevelopment;

		[EditorEndFoldout]
		[EditorSeparator]
		[EditorArray("Add Ability", "Add an ability to the learn list.\n" +
			"The ability will be learned automatically when reaching the defined base or class level.",
			"", "Remove", "Remove this ability from the list.", "", isMove = true, isCopy = true,
			removeCheckField = "ability.ability", foldout = true,
			foldoutText = new string[] { "Learn Ability", "Define the ability and when to learn it.\n" +
			"The ability will be learned automatically when reaching the defined base or class level.", "" })]
		public LearnAbility[] atLevel;

		[EditorFoldout("Research Trees", "Research trees allow the player to select which abilities will be "
			+ "learned, status values upgraded or items/equipment/etc. are created.\n"
			+ "They can be learned automatically on base/class level ups.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Research Tree", "Add an research tree to the list.\n" +
			"The research tree will be learned automatically when reaching the defined base or class level.\n" +
			"The abilities of the research tree won't be learned automatically.",
			"", "Remove", "Remove this research tree from the list.", "", isMove = true, isCopy = true,
			removeCheckField = "researchTree", foldout = true,
			foldoutText = new string[] { "Learn Research Tree", "Define the research tree and when to learn it.\n" +
			"The research tree will be learned automatically when reaching the defined base or class level.\n" +
			"The abilities of the research tree won't be learned automatically.", "" })]
		public LearnResearchTree[] researchTree;

		[EditorHelp("Use Ability Development", "Ability types are found based on the defined ability developments.", "")]
		[EditorFoldout("Menu Ability Types", "Menu screens and battle menus showing empty ability types can optionally be limited "
			+ "to ability types that will be available to the combatant.\n"
			+ "You can define ability types that will be available in addition to the types that are "
			+ "found based on the combatant/class ability development and research trees.", "")]
		public bool findTypesAbilityDevelopment;

		[EditorHelp("Use Ability", "Ability types are found based on the defined abilities.", "")] public bool findTypesAbility;

		[EditorHelp("Use Research Tree", "Ability types are found based on the defined research trees.", "")]
		public bool findTypesResearchTree;

		[EditorHelp("Ability Type", "Select the ability type that will be available in menus.", "")]
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorArray("Add Ability Type", "Adds an ability type.", "",
		"Remove", "Removes the ability type.", "", isCopy = true, isMove = true, foldout = true,
		foldoutText = new string[] { "Ability Type", "Select the ability type that will be used.", "" })]
		public AssetSelection<AbilityTypeAsset>[] abilityType;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public LearnAbilitySetting()
		{
			// Empty arrays let every loop in this class run zero times without null checks on a
			// fresh setting.
			this.abilityDevelopment = new AssetSelection<AbilityDevelopmentAsset>[0];
			this.atLevel = new LearnAbility[0];
			this.researchTree = new LearnResearchTree[0];
			// All three sources feed the menu ability types by default; clearing a flag only drops
			// that source, not the explicit 'abilityType' list.
			this.findTypesAbilityDevelopment = true;
			this.findTypesAbility = true;
			this.findTypesResearchTree = true;
			this.abilityType = new AssetSelection<AbilityTypeAsset>[0];
		}

		/// <summary>
		/// This method is called on new game, before battle and when changing class.<br>
		/// Using this method you can learn all abilities defined in the list and affected by the level.
		/// </summary>
		/// <param name="combatant">The combatant that learns the ability.</param>
		/// <param name="isClassChange">If true this method was called by changing class.</param>
		public virtual void Init(Combatant combatant, bool isClassChange)
		{
			// Order is fixed for every operation here: ability developments, then single
			// abilities, then research trees. The learn text is built in that same order.
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				// Development entries with no asset selected are skipped; the single-ability and
				// research tree entries are called directly and check their own selection.
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.Init(combatant, isClassChange);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Init(combatant, isClassChange);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].Init(combatant, isClassChange);
			}
		}

		/// <summary>
		/// This method should be called by the developer before changing classes.<br>
		/// When changing class the problem is that all old abilities are still in combatant's list.
		/// When calling this method all module abilities let the combatant forget the ability, except abilities that
		/// have the 'classChangeForget' parameter set to false.
		/// </summary>
		/// <param name="combatant">The combatant that forgets the ability.</param>
		/// <param name="isClassChange">If true this method was called by changing class.</param>
		public virtual void Forget(Combatant combatant, bool isClassChange)
		{
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.Forget(combatant, isClassChange);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Forget(combatant, isClassChange);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].Forget(combatant, isClassChange);
			}
		}

		/// <summary>
		/// Forget all abilities affected by the combatants level.
		/// </summary>
		/// <param name="combatant">The combatants that should forget the abilities.</param>
		public virtual void ForgetCurrentLevel(Combatant combatant)
		{
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.ForgetCurrentLevel(combatant);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].ForgetCurrentLevel(combatant);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].ForgetCurrentLevel(combatant);
			}
		}

		/// <summary>
		/// Learn all abilities/research trees for the combatants abilities. (only from levels)
		/// </summary>
		/// <param name="combatant">The combatant that should learn the ability.</param>
		/// <returns>The text that shows which abilities were learned.</returns>
		public virtual string Learn(Combatant combatant)
		{
			// Each entry appends its own line ending in "\n", so an empty string means nothing was
			// learned or no entry produced text.
			StringBuilder abilityText = new StringBuilder();
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.Learn(combatant, ref abilityText);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Learn(combatant, ref abilityText);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].Learn(combatant, ref abilityText);
			}

			return abilityText.ToString();
		}

		/// <summary>
		/// The group version of the 'Init' method.
		/// </summary>
		/// <param name="instance">The instance that stores this setting.</param>
		public virtual void Init(ClassShortcut instance)
		{
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.Init(instance);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Init(instance);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].Init(instance);
			}
		}

		/// <summary>
		/// Learn all abilities/research trees for the group's abilities. (only from levels)
		/// </summary>
		/// <param name="instance">The instance that stores this setting.</param>
		/// <returns>The text that shows which abilities were learned.</returns>
		public virtual string Learn(ClassShortcut instance)
		{
			StringBuilder abilityText = new StringBuilder();
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.Learn(instance, ref abilityText);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Learn(instance, ref abilityText);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].Learn(instance, ref abilityText);
			}

			return abilityText.ToString();
		}

		/// <summary>
		/// The group version of the 'ForgetCurrentLevel' method.
		/// </summary>
		/// <param name="instance">The instance that stores this setting.</param>
		public virtual void ForgetCurrentLevel(ClassShortcut instance)
		{
			for (int i = 0; i < this.abilityDevelopment.Length; i++)
			{
				if (this.abilityDevelopment[i].StoredAsset != null)
				{
					this.abilityDevelopment[i].StoredAsset.Settings.ForgetCurrentLevel(instance);
				}
			}

			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].ForgetCurrentLevel(instance);
			}

			for (int i = 0; i < this.researchTree.Length; i++)
			{
				this.researchTree[i].ForgetCurrentLevel(instance);
			}
		}

		/// <summary>
		/// Gets all ability type defined in the learn abilities.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="useIn"></param>
		public virtual void GetAbilityTypes(ref List<AbilityType> list, UseableIn useIn)
		{
			// Explicitly listed ability types are added first and regardless of the 'findTypes'
			// flags; an already contained type is never added twice.
			for (int i = 0; i < this.abilityType.Length; i++)
			{
				if (this.abilityType[i].StoredAsset != null
					&& !list.Contains(this.abilityType[i].StoredAsset.Settings))
				{
					list.Add(this.abilityType[i].StoredAsset.Settings);
				}
			}

			if (this.findTypesAbilityDevelopment)
			{
				for (int i = 0; i < this.abilityDevelopment.Length; i++)
				{
					if (this.abilityDevelopment[i].StoredAsset != null)
					{
						this.abilityDevelopment[i].StoredAsset.Settings.GetAbilityTypes(
							ref list, useIn);
					}
				}
			}

			if (this.findTypesAbility)
			{
				for (int i = 0; i < this.atLevel.Length; i++)
				{
					this.atLevel[i].GetAbilityType(ref list, useIn);
				}
			}

			if (this.findTypesResearchTree)
			{
				for (int i = 0; i < this.researchTree.Length; i++)
				{
					this.researchTree[i].GetAbilityTypes(ref list, useIn);
				}
			}
		}

		/// <summary>
		/// Gets only those ability types that have as their parent a defined type.
		/// </summary>
		/// <param name="parentType"></param>
		/// <param name="list"></param>
		/// <param name="useIn"></param>
		public virtual void GetAbilityTypes(AbilityType parentType, ref List<AbilityType> list, UseableIn useIn)
		{
			for (int i = 0; i < this.abilityType.Length; i++)
			{
				// The contained check runs before AddTypeToList, so a type already in the list is
				// not passed on for the parent check.
				if (this.abilityType[i].StoredAsset != null
					&& !list.Contains(this.abilityType[i].StoredAsset.Settings))
				{
					this.abilityType[i].StoredAsset.Settings.AddTypeToList(parentType, ref list);
				}
			}

			if (this.findTypesAbilityDevelopment)
			{
				for (int i = 0; i < this.abilityDevelopment.Length; i++)
				{
					if (this.abilityDevelopment[i].StoredAsset != null)
					{
						this.abilityDevelopment[i].StoredAsset.Settings.GetAbilityTypes(
							parentType, ref list, useIn);
					}
				}
			}

			if (this.findTypesAbility)
			{
				for (int i = 0; i < this.atLevel.Length; i++)
				{
					this.atLevel[i].GetAbilityType(parentType, ref list, useIn);
				}
			}

			if (this.findTypesResearchTree)
			{
				for (int i = 0; i < this.researchTree.Length; i++)
				{
					this.researchTree[i].GetAbilityTypes(parentType, ref list, useIn);
				}
			}
		}
	}


	/// <title>Learn Ability</title>
	/// <description>This class stores a the ability that will be learned on the defined level.</description>
	public class LearnAbility: BaseData, IFoldoutInfo
	{
		/// <summary>
		/// The condition used to check if the ability can be learned.
		/// </summary>
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;
		/// <summary>The level that must be reached to learn the ability.</summary>
		[EditorHelp("Learn at Level", "The level at which the ability will be learned.", "")]
		[EditorLimit(1, false)]
		public int atLevel = 1;
		/// <summary>If true the 'atLevel' is refering to the ability owners class level.</summary>
		[EditorHelp("Class Level", "The level refers to the combatants class level, i.e. the ability will be learned"
			+ " on a class level up.", "")]
		[EditorLimit(1, false)]
		public bool classLevel = false;
		/// <summary>The ability that will be learned.</summary>
		public AbilitySelection ability = new AbilitySelection();
		/// <summary>If true the ability will be learned by the group.</summary>
		[EditorHelp("Group Ability", "The ability will be learned by the group, i.e. all group members will have"
			+ " access to it.\n"
			+ "If disabled, only one combatant learns the ability.", "")]
		public bool isGroupAbility = false;
		/// <summary>If true and ability is learned a notification will be displayed.</summary>
		[EditorHelp("Show Notification", "Learning this ability will display a notification.", "")]
		public bool showNotification = true;
		/// <summary>If true and ability is learned a console entry will be displayed.</summary>
		[EditorHelp("Show Console", "Learning this ability will be displayed in the console.", "")]
		public bool showConsole = true;

		/// <summary>If true and ability will be forgotten if changing classes.</summary>
		[EditorHelp("Class Change Forget", "Forget this ability when changing class (using 'Forget Old Abilities').\n"
			+ "This is only used by abilities learned from a class (i.e. class ability development).\n"
			+ "Only used when changing the single-class of a combatant, not when using class slots.", "")]
		[EditorSeparator]
		public bool classChangeForget = true;

		/// <summary>If true the ability will be learned on class change (only for class abilities).</summary>
		[EditorHelp("Class Change Learn", "Learn this ability when changing class (using 'Learn Abilities').\n"
			+ "Abilities will be learned up to the current level and class level of the combatant.\n"
			+ "This is only used by abilities learned from a class (i.e. class ability development).\n"
			+ "Only used when changing the single-class of a combatant, not when using class slots.", "")]
		public bool classChangeLearn = true;

		/// <summary>If true conditions will be used, else ability is learned without condition check.</summary>
		[EditorHelp("Use Conditions", "Use conditions, e.g. check for valid combatant status or variable conditions.\n"
			+ "The combatant's variables and selected data are available as 'Local' origin, the combatant itself is the 'User'.", "")]
		[EditorSeparator]
		public bool useConditions = false;
		/// <summary>Uses min level, can learn ability at the first valid level up.</summary>
		[EditorHelp("Is Min Level", "The 'Learn at Level' setting is the minimum level the ability can be learned at.\n"
			+ "This allows learning the ability at a later level up when the conditions are valid.\n"
			+ "If disabled, the ability can only be learned at the defined level and will not be learned if the conditions fail.")]
		[EditorCondition("useConditions", true)]
		public bool conditionMinLevel = false;

		public virtual string GetFoldoutInfo()
		{
			return this.ability.ToString();
		}

		/// <summary>
		/// Check if the condition requirements are met.
		/// </summary>
		/// <param name="combatant">The combatant that is checked if the ability can be learned.</param>
		/// <returns>True if the ability can be learned, else false.</returns>
		public virtual bool CheckConditions(Combatant combatant)
		{
			// Without conditions this is always true, even for a null combatant; with conditions a
			// null combatant always fails.
			return (!this.useConditions
				|| (combatant != null && this.conditions.Check(combatant.Call)));
		}

		/// <summary>
		/// Check if the ability setting can be learned by the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="classLevel">The combatant's class level.</param>
		/// <returns>True if the ability can be learned, else false.</returns>
		public virtual bool CanLearn(Combatant combatant, int classLevel)
		{
			if (this.useConditions)
			{
				// Min-level mode uses '<=', so an ability whose conditions failed at its level is
				// picked up at a later level up once they pass.
				if (this.conditionMinLevel)
				{
					return ((this.classLevel ? this.atLevel <= classLevel : this.atLevel <= combatant.Status.Level)
						&& this.CheckConditions(combatant));
				}


				// Exact-level mode: if the conditions fail at exactly 'atLevel', this entry never
				// learns the ability on a later level up.
				return ((this.classLevel ? this.atLevel == classLevel : this.atLevel == combatant.Status.Level)
					&& this.CheckConditions(combatant));
			}
			else
			{
				// Without conditions only the exact level counts, so level ups that skip levels
				// rely on Init, which uses '<=', to catch up.
				if (this.classLevel)
				{
					return this.atLevel == classLevel;
				}
				return this.atLevel == combatant.Status.Level;
			}
		}

		/// <summary>
		/// Initializes ability (i.e. learn if possible based on the combatants current level).
		/// </summary>
		/// <param name="combatant">The combatant that is initialized with the ability.</param>
		/// <param name="isClassChange">If true this method was called by changing class.</param>
		public virtual void Init(Combatant combatant, bool isClassChange)
		{
			// On a class change, entries with 'classChangeLearn' off are skipped; outside a class
			// change they always run.
			if (!isClassChange || this.classChangeLearn)
			{
				// Uses '<=' so every ability up to the current base or class level is learned at
				// once, e.g. atLevel 3 at level 7 is learned here.
				if ((this.classLevel ? this.atLevel <= combatant.Class.Level : this.atLevel <= combatant.Status.Level)
					&& this.CheckConditions(combatant))
				{
					this.ability.Learn(combatant, this.isGroupAbility, this.showNotification, this.showConsole);
				}
			}
		}

		/// <summary>
		/// Let the combatant forget the ability at the defined level if it can learn this ability.
		/// </summary>
		/// <param name="combatant"></param>
		/// <param name="isClassChange">If true this method was called by changing class.</param>
		public virtual void Forget(Combatant combatant, bool isClassChange)
		{
			// Forgets every ability whose level has been reached, mirroring Init; on a class
			// change only entries with 'classChangeForget' set are forgotten.
			if ((!isClassChange || this.classChangeForget)
				&& (this.classLevel ? this.atLevel <= combatant.Class.Level
				: this.atLevel <= combatant.Status.Level))
			{
				this.ability.Forget(combatant, this.isGroupAbility, this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Let the combatant forget the ability at the current level if it's set up like this.
		/// </summary>
		/// <param name="combatant"></param>
		public virtual void ForgetCurrentLevel(Combatant combatant)
		{
			// Only base-level entries matching the current level exactly are forgotten;
			// class-level entries are never touched here.
			if (!this.classLevel && this.atLevel == combatant.Status.Level)
			{
				this.ability.Forget(combatant, this.isGroupAbility, this.showNotification, this.showConsole);
			}
		}

		/// <summary>
		/// Learn the defined ability if the combatant reached level and can learn this ability.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="abilityText">The text that shows which abilities were learned.</param>
		public virtual void Learn(Combatant combatant, ref StringBuilder abilityText)
		{
			// Entries with no ability selected are ignored, so they neither learn nor add text.
			if (this.ability.ability.StoredAsset != null
				&& this.CanLearn(combatant, combatant.Class.Level))
			{
				// learn ability
				bool wasLearned
					= ORK.Access.Combatant.LearnAbility(combatant, this.isGroupAbility,
					this.ability.ability.StoredAsset.Settings, this.ability.level, this.showNotification, this.showConsole);
				
				// get text
				if (this.isGroupAbility)
				{
					// Text is only built for an ability that was newly learned, and it is read
					// back from the group's learned list rather than built from the setting.
					if (wasLearned)
					{
						AbilityShortcut abilityShortcut = combatant.Group.Abilities.GetLearned(
							this.ability.ability.StoredAsset.Settings);
						if (abilityShortcut != null)
						{
							string learnText = ORK.BattleEnd.levelUp.GetGroupAbilityText(combatant, abilityShortcut);
							// An empty learn text adds nothing, not even the line break.
							if ("" != learnText)
							{
								abilityText.Append(learnText).Append("\n");
							}
						}
					}
				}
				else if (wasLearned)
				{
					// Same as the group case, but the shortcut comes from the combatant's own
					// learned abilities.
					AbilityShortcut abilityShortcut = combatant.Abilities.GetLearned(
						this.ability.ability.StoredAsset.Settings);
					if (abilityShortcut != null)
					{
						string learnText = ORK.BattleEnd.levelUp.GetAbilityText(combatant, abilityShortcut);
						if ("" != learnText)
						{
							abilityText.Append(learnText).Append("\n");
						}
					}
				}
			}
		}

		/// <summary>
		/// The group version of the 'Init' method.
		/// </summary>
		/// <param name="instance">The instance that stores this setting.</param>
		public virtual void Init(ClassShortcut instance)
		{
			// The class level comes from the shortcut instance, while the base level and the
			// condition check use its owner.
			if ((this.classLevel ? this.atLevel <= instance.Level : this.atLevel <= instance.Owner.Status.Level)
				&& this.CheckConditions(instance.Owner))
			{
				this.ability.Learn(instance, this.atLevel, this.classLevel, this.isGroupAbility, this.showNotification,
					this.showConsole);
			}
		}

		/// <summary>
		/// The group version of the 'Learn' method.
		/// </summary>
		/// <param name="instance">The instance that stores this setting.</param>
		/// <param name="abilityText">The text that shows which abilities were learned.</param>
		public virtual void Learn(ClassShortcut instance, ref StringBuilder abilityText)
		{
			// CanLearn is given the instance's level as class level, so class-level entries follow
			// this class slot rather than the combatant's current class.
			if (this.ability.ability.StoredAsset != null
				&& this.CanLearn(instance.Owner, instance.Level))
			{
				// learn ability
				AbilityShortcut abilityShortcut = this.ability.Learn(instance, this.atLevel,
					this.classLevel, this.isGroupAbility, this.showNotification, this.showConsole);

				// get text
				if (this.isGroupAbility)
				{
					// A null shortcut means nothing was learned, so no text is added.
					if (abilityShortcut != null)
					{
						string learnText = ORK.BattleEnd.levelUp.GetGroupAbilityText(instance.Owner, abilityShortcut);
						if ("" != learnText)
						{
							abilityText.Append(learnText).Append("\n");
						}
					}
				}
				else if (abilityShortcut != null)
				{
					string learnText = ORK.BattleEnd.levelUp.GetAbilityText(instance.Owner, abilityShortcut);
					if ("" != learnText)
					{
						abilityText.Append(learnText).Append("\n");
					}
				}
			}
		}

		/// <summary>
		/// The group version of the 'ForgetCurrentLevel' method.
		/// </summary>
		/// <param name="instance">The instance that stores this setting.</param>
		public virtual void ForgetCurrentLevel(ClassShortcut instance)
		{
			if (!this.classLevel && this.atLevel == instance.Owner.Status.Level)
			{
				this.ability.Forget(instance, this.atLevel, this.classLevel, this.isGroupAbility, this.showNotification,
					this.showConsole);
			}
		}

		/// <summary>
		/// Gets the ability type from the defined ability.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="useIn"></param>
		public virtual void GetAbilityType(ref List<AbilityType> list, UseableIn useIn)
		{
			if (this.ability.ability.StoredAsset != null)
			{
				Ability a = this.ability.ability.StoredAsset.Settings;
				// The type is only added when the ability has a type, isn't already listed and is
				// useable in the requested context.
				if (a != null && a.TypeData != null
					&& !list.Contains(a.TypeData) && a.IsUseable(useIn))
				{
					list.Add(a.TypeData);
				}
			}
		}

		/// <summary>
		/// Gets only the ability type if it has as it's parent one of the defined types.
		/// </summary>
		/// <param name="parentType"></param>
		/// <param name="list"></param>
		/// <param name="useIn"></param>
		public virtual void GetAbilityType(AbilityType parentType, ref List<AbilityType> list, UseableIn useIn)
		{
			if (this.ability.ability.StoredAsset != null)
			{
				Ability a = this.ability.ability.StoredAsset.Settings;
				if (a != null && a.TypeData != null
					&& !list.Contains(a.TypeData) && a.IsUseable(useIn))
				{
					// AddTypeToList decides by the parent type whether this type goes into the
					// list.
					a.TypeData.AddTypeToList(parentType, ref list);
				}
			}
		}
	}


	/// <title>Learn Status Value</title>
	/// <description>This class stores a the status value that will be learned on the defined level.</description>
	public class LearnStatusValue: BaseData, IFoldoutInfo
	{
		/// <summary>All values per level if <see cref='StatDevType.Curve'/> is defined.</summary>
		[EditorHide] public int[] levelValue;
		/// <summary>The formula used if <see cref='StatDevType.Formula'/> is defined.</summary>
		[EditorHelp("Formula", "Select the formula used to calculate a value added at each level up.\n"
			+ "The formula is calculated after the level has been increased, but before the status values change.", "")]
		[EditorCondition("type", StatDevType.Formula)]
		[EditorAutoInit]
		public AssetSelection<FormulaAsset> formula;

		/// <summary>Parameterless constructor for defining via editor script.</summary>
		public LearnStatusValue()
		{
			this.status = new AssetSelection<StatusValueAsset>();
			this.type = StatDevType.None;
			this.startValue = 1;
			this.initialValueFormula = 0;
			this.percentValue = 10;
			this.percentRounding = Rounding.Default;
		}

		/// <summary>The status value that is upgraded.</summary>
		[EditorHelp("Status Value", "Select the 'Normal' or 'Experience' type status value that will be used.")]
		[EditorAssetSelectionCondition("type", StatusValueType.Consumable, false)]
		public AssetSelection<StatusValueAsset> status;
		/// <summary>The type of stat development this status value defines.</summary>
		[EditorHelp("Development Type", "Select the type of this status value's development:\n"
			+ "- None: No development, only the initial value will be defined.\n"
			+ "- Curve: Create a development curve or set the value for each level.\n"
			+ "- Formula: A formula is used to calculate a value added at each level up.\n"
			+ "- Percent: Uses a defined percent of the level's percent points.", "")]
		public StatDevType type;
		/// <summary>Value the status value will have at the lowest level.</summary>
		[EditorHelp("Start Value", "The value the status value will have at the lowest level when a combatant is initialized.", "")]
		[EditorCondition("type", StatDevType.None)]
		[EditorCondition("type", StatDevType.Formula)]
		[EditorEndCondition]
		public int startValue;
		/// <summary>
		/// Value the status value will have at the lowest level if <see cref='StatDevType.Formula'/> is used.
		/// </summary>
		[EditorHelp("Initial Value (Formula)", "The initial value passed to the formula.\n"
			+ "The formula will use the initial value as it's base and start the calculation with that value.", "")]
		[EditorIndent]
		[EditorEndCondition]
		public float initialValueFormula;
		/// <summary>
		/// The percent value of the percent points that can be added to the status value.
		/// </summary>
		[EditorHelp("Percent Value", "The percent of the level's percent points this status value will receive.\n"
			+ "You can also distribute more than 100% of the percent points to your status values.", "")]
		[EditorLimit(0, false)]
		[EditorCondition("type", StatDevType.Percent)]
		public float percentValue;
		/// <summary>
		/// The percent value of the percent points can be rounded.
		/// </summary>
		[EditorHelp("Rounding", "Rounds the percent value result:\n"
			+ "- Default: Uses the default rounding defined in 'Game > Game Settings'.\n"
			+ "- None: No rounding.\n"
			+ "- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n"
			+ "- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n"
			+ "- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorEndCondition]
		public Rounding percentRounding;

		public virtual string GetFoldoutInfo()
		{
			return this.status.ToString();
		}

		/// <summary>
		/// Creates a new status value for the leanbale parts.
		/// </summary>
		/// <param name="size">size of curve</param>
		/// <param name="minValue">starting value of curve</param>
		/// <param name="maxValue">max value of curve</param>
		public LearnStatusValue(int size, int minValue, int maxValue)
		{
			this.status = new AssetSelection<StatusValueAsset>();
			this.type = StatDevType.None;
			this.startValue = 1;
			this.initialValueFormula = 0;
			this.percentValue = 10;
			this.percentRounding = Rounding.Default;
			this.levelValue = LearnStatusValue.InitCurve(size, minValue, maxValue);
		}

		/// <summary>
		/// Creates a new array using the values as the curve.
		/// The first value is the min value, the last value is the max value,
		/// the values in between are increased linearly.
		/// </summary>
		/// <param name="size">size of array</param>
		/// <param name="minValue">min value in new array</param>
		/// <param name="maxValue">max value in new array</param>
		/// <returns>a new array with the secified size</returns>
		public static int[] InitCurve(int size, int minValue, int maxValue)
		{
			// Size must be at least 1, since the first element is always written. Example: size 5,
			// min 0, max 10 gives step 2 and the curve 0, 4, 6, 8, 10.
			int[] curve = new int[size];
			float step = maxValue - minValue;

			// The step divides by size, not by size minus 1; the loop below multiplies it by i
			// starting at 2.
			step /= size;

			curve[0] = minValue;
			if (size > 1)
			{
				curve[size - 1] = maxValue;

				for (int i = 2; i < size; i++)
				{
					// Values are truncated toward zero by the int cast, e.g. 3.9 becomes 3.
					curve[i - 1] = (int)(curve[0] + step * i);
				}
			}

			return curve;
		}

		/// <summary>
		/// Add a level value.
		/// </summary>
		/// <param name="add">value to add</param>
		public virtual void Add(int add)
		{
			ArrayHelper.Add(ref this.levelValue, add);
		}

		/// <summary>
		/// Removes a level value with the specified index.
		/// </summary>
		/// <param name="index">index of value you like to remove</param>
		public virtual void Remove(int index)
		{
			ArrayHelper.RemoveAt(ref this.levelValue, index);
		}

		/// <summary>
		/// copies the value with the select index and adds it to the
		/// end of the array
		/// </summary>
		/// <param name="index">index of the value that should be copy</param>
		public virtual void Copy(int index)
		{
			// Out-of-range indexes are ignored instead of throwing.
			if (index >= 0 && index < this.levelValue.Length)
			{
				Add(this.levelValue[index]);
			}
		}

		/// <summary>
		/// Gets the effective percentage value rounded.
		/// </summary>
		/// <param name="points">Percent points.</param>
		/// <returns>Percentage of the points rounded.</returns>
		public virtual int GetPercentValue(int points)
		{
			// Example: 37 points at 10 percent is 3.7, which becomes 4 with Ceil, 3 with Floor, 4
			// with Round.
			return (int)ValueHelper.GetRounded(points * (this.percentValue / 100f), this.percentRounding);
		}

		/// <summary>
		/// Gets the value at the specified level.
		/// </summary>
		/// <param name="development">The combatant's development.</param>
		/// <param name="user">The user.</param>
		/// <param name="lvl">The level the value is taken from.</param>
		/// <param name="isBaseLevel">Base level or class level.</param>
		/// <returns>The value at the level.</returns>
		public virtual int GetValueAtLevel(StatusDevelopment development, Combatant user, int lvl, bool isBaseLevel)
		{
			int val = 0;
			if (StatDevType.Curve == this.type)
			{
				// The curve is indexed from the development's minimum level, e.g. minLevel 1 and
				// level 4 reads index 3.
				int i = lvl - development.minLevel;
				// Levels below the minimum level yield 0.
				if (i >= 0)
				{
					if (i < this.levelValue.Length)
					{
						val = this.levelValue[i];
					}
					else
					{
						// Levels past the end of the curve keep the last defined value, e.g. 3
						// values at index 5 reads index 2.
						val = this.levelValue[this.levelValue.Length - 1];
					}
				}
			}
			else if (StatDevType.Formula == this.type)
			{
				// The formula only runs when the stored development for that level is not found; a
				// found value is used as is. Without a formula asset the value stays 0.
				if (this.formula.StoredAsset != null
					&& !(isBaseLevel
					  ? user.Status.GetDevelopmentAtLevel(ref val, lvl, this.status.StoredAsset.Settings)
					  : user.Class.GetDevelopmentAtLevel(ref val, user.Class.CurrentSettings, lvl, this.status.StoredAsset.Settings)))
				{
					// Starts at 'startValue' and adds one formula result per level above the
					// minimum, e.g. minLevel 1 and level 4 adds three results.
					val = this.startValue;

					// experience counted from the minimum is only calculated once
					int newMinLevel = (this.status.StoredAsset.Settings.IsExperience()
						&& this.status.StoredAsset.Settings.expFromMinimum) ? 1 : lvl - development.minLevel;
					// Experience counted from the minimum adds exactly one formula result,
					// whatever the level.
					for (int i = 0; i < newMinLevel; i++)
					{
						val += (int)this.formula.StoredAsset.Settings.Calculate(
							new FormulaCall(this.initialValueFormula, user, user));
					}
				}
			}
			else if (StatDevType.Percent == this.type)
			{
				// As with formulas, a stored development value for that level takes precedence
				// over the computed percent.
				if (isBaseLevel
					? !user.Status.GetDevelopmentAtLevel(ref val, lvl, this.status.StoredAsset.Settings)
					: !user.Class.GetDevelopmentAtLevel(ref val, user.Class.CurrentSettings, lvl, this.status.StoredAsset.Settings))
				{
					// The level's percent points come from the whole development; this status
					// value takes its share, rounded by 'percentRounding'.
					val = this.GetPercentValue(development.GetValueAtLevel(user, null, lvl, isBaseLevel, false));
				}
			}
			else
			{
				// 'None' and any other type give the start value at every level.
				val = this.startValue;
			}

			return val;
		}
	}


	/// <title>Status Development Asset</title>
	/// <description>
	/// This is the asset type for status developments. Status developments will increase the combatants
	/// status values everytime the ingame level raises.
	/// <br>
	/// <br>You can use the same status development for multiple combatants or classes.
	/// </description>
	public class StatusDevelopmentAsset: MakinomGenericAsset<StatusDevelopment>
	{
		public override string DataName
		{
			get
			{
				return "Status Development";
			}
		}
	}
}
