/*
 * Holds a list of configured status change entries and applies all of them to one combatant.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Simple status change.
	/// </summary>
	public class SimpleStatusChange : BaseData
	{
		[EditorArrayAttribute("Add Status Change", "Add a change that will be used, e.g. changing a status value or status effect.", "",
			"Remove", "Remove this change.", "", isCopy=true, isMove=true,
			foldout=true, foldoutText = new string[] {"Status Change",
					"Define the change that will be used.", ""})]
		public SimpleStatusChangeType[] change = new SimpleStatusChangeType[0];
		
		public SimpleStatusChange()
		{}
		
		public virtual void Use(Combatant combatant)
		{
			// Calls each entry's concrete settings in array order. An empty array does nothing.
			for(int i = 0; i < this.change.Length; i++)
			{
				this.change[i].settings.Use(combatant);
			}
		}
	}
}
