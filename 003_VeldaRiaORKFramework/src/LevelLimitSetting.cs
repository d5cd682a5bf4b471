using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Level limit Setting.
	/// </summary>
	public class LevelLimitSetting : BaseData, IFoldoutInfo
	{
		[EditorHelpAttribute("Maximum Level", "The maximum level a combatant can reach if the break conditions are not valid.")]
		[EditorLimitAttribute(1)]
		public int maxLevel = 1;
		
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Break Conditions")]
		[EditorLabelAttribute("These conditions must be valid for a combatant to exceed this level limit's maximum level.")]
		public GeneralConditionSetting<GameObjectSelection> conditions
			= new GeneralConditionSetting<GameObjectSelection>();
		
		public LevelLimitSetting()
		{}
		
		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			return "Max Level " + this.maxLevel;
		}
		
		/// <summary>
		/// Check if the specified combatant exceeds this limit.
		/// </summary>
		/// <returns><c>true</c> if the limit is exceeded; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool ExceedsLimit(Combatant combatant)
		{
			// A limit without break conditions can never be exceeded, so it always caps the
			// level.
			if(this.conditions.Has)
			{
				return this.conditions.Check(combatant.Call);
			}
			else
			{
				return false;
			}
		}
	}
}
