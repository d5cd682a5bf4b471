namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The type of a status value.
	/// </summary>
	public enum StatusValueType { Normal, Consumable, Experience }

	/// <summary>
	/// When a combatant dies from a consumable status value.
	/// </summary>
	public enum StatusValueDeathType { None, OnMinimum, OnMaximum }

	/// <summary>
	/// How the maximum value of a 'None' experience status value is defined.
	/// </summary>
	public enum NoneExperienceMaxType { NextLevel, CurrentLevel, MaxValue }

	/// <summary>
	/// Which value of a status value is used.
	/// </summary>
	public enum StatusValueGetValue { CurrentValue, MinValue, MaxValue, PreviewValue, PreviewMinValue, PreviewMaxValue }

	/// <summary>
	/// Which value of a modifier attribute is used.
	/// </summary>
	public enum ModifierGetValue { CurrentValue, BaseValue, MinValue, MaxValue, StartValue, PreviewValue }

	/// <summary>
	/// The trait of a modifier attribute.
	/// </summary>
	public enum ModifierTraitType { None, Strength, Weakness, Immunity, Recovery }



	/// <summary>
	/// How attack and defence modifiers are combined.
	/// </summary>
	public enum ModifierCalculationType { Continuously, PerAttributeDivided, Highest, Lowest }

	/// <summary>
	/// How a level of an ability or class rises.
	/// </summary>
	public enum LevelUpType { None, Auto, Spend, Uses }


	/// <summary>
	/// Where distribution points come from.
	/// </summary>
	public enum StatusValueDistributionPointsType { Value, Experience, Item }

	/// <summary>
	/// How a status development defines the values of each level.
	/// </summary>
	public enum StatDevType { None, Formula, Curve, Percent }

	/// <summary>
	/// The player control type.
	/// </summary>
	public enum PlayerControlType { None, Button, Mouse }


	/// <summary>
	/// The state of a class slot in a HUD.
	/// </summary>
	public enum ClassHUDSlotState { None, Empty, Equipped, Unavailable }
}
