using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Ability development.
	/// </summary>
	public class AbilityDevelopment : BaseIndexData
	{
		[EditorHelpAttribute("Name", "The name of the ability development.", "")]
		[EditorFoldoutAttribute("Base Settings", "Base settings of this ability development.", "")]
		[EditorEndFoldoutAttribute]
		[EditorWidthAttribute(true)]
		public string name = "";
		
		/// <summary>
		/// Each entry decides on its own, from the combatant's base or class level, whether it
		/// learns its ability.
		/// </summary>
		[EditorArrayAttribute("Add Ability", "Add an ability to the learn list.\nThe ability will be learned automatically when reaching the defined base or class level.", "",
			"Remove", "Remove this ability from the list.", "",
			isMove = true, isCopy = true, removeCheckField = "ability.ability", foldout = true,
			foldoutText = new string[] {
				"Learn Ability",
				"Define the ability and when to learn it.\nThe ability will be learned automatically when reaching the defined base or class level.",
				""
			})]
		/// <summary>
		/// The abilities and when they are learned.
		/// </summary>
		public LearnAbility[] atLevel = new LearnAbility[0];
				
		/// <summary>
		/// Gets the name of in-editor.
		/// </summary>
		/// <value>The name of in-editor.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AbilityDevelopment"/> class.
		/// </summary>
		public AbilityDevelopment()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AbilityDevelopment"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		public AbilityDevelopment(string name) : base(name)
		{
			this.name = name;
		}
		
		/// <summary>
		/// Initializes the combatant and optional class change.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		/// <param name='isClassChange'>
		/// True if class was changed.
		/// </param>
		public virtual void Init(Combatant combatant, bool isClassChange)
		{
			// Init is passed on to every entry in list order; isClassChange lets each entry tell a
			// class change apart from a first setup.
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Init(combatant, isClassChange);
			}
		}
		
		/// <summary>
		/// Forget the previous abilities on the specified combatant and on optional class change.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		/// <param name='isClassChange'>
		/// True if class was changed.
		/// </param>
		public virtual void Forget(Combatant combatant, bool isClassChange)
		{
			// Forget is passed on to every entry; with an empty list nothing is forgotten.
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Forget(combatant, isClassChange);
			}
		}
		
		/// <summary>
		/// Forgets the abilities that have been learned by the current level.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void ForgetCurrentLevel(Combatant combatant)
		{
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].ForgetCurrentLevel(combatant);
			}
		}
		
		/// <summary>
		/// Learn all abilities by the defined level.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		public virtual void Learn(Combatant combatant, ref StringBuilder abilityText)
		{
			// The same StringBuilder is passed by ref through all entries, so each one can add its
			// learned ability to the shared text.
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Learn(combatant, ref abilityText);
			}
		}
		
		/// <summary>
		/// Initializes a class instance.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public virtual void Init(ClassShortcut instance)
		{
			// The ClassShortcut overloads work on a class instance and not on the combatant as a
			// whole.
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Init(instance);
			}
		}

		/// <summary>
		/// Learn all abilities by the current level.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public virtual void Learn(ClassShortcut instance, ref StringBuilder abilityText)
		{
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].Learn(instance, ref abilityText);
			}
		}

		/// <summary>
		/// Forget the currerent abilities.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public virtual void ForgetCurrentLevel(ClassShortcut instance)
		{
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].ForgetCurrentLevel(instance);
			}
		}
		
		/// <summary>
		/// Gets the ability types.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="useIn">Use in.</param>
		public virtual void GetAbilityTypes(ref List<AbilityType> list, UseableIn useIn)
		{
			// Entries add their types to the same list; the entries decide whether duplicates get
			// added.
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].GetAbilityType(ref list, useIn);
			}
		}

		/// <summary>
		/// Gets the ability types.
		/// </summary>
		/// <param name="parentType">Parent type.</param>
		/// <param name="list">List.</param>
		/// <param name="useIn">Use in.</param>
		public virtual void GetAbilityTypes(AbilityType parentType, ref List<AbilityType> list, UseableIn useIn)
		{
			for (int i = 0; i < this.atLevel.Length; i++)
			{
				this.atLevel[i].GetAbilityType(parentType, ref list, useIn);
			}
		}
	}
}
