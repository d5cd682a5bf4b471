using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut slot value assignment.
	/// </summary>
	public class ShortcutSlotValueAssignment<T> : BaseData where T:IObjectSelection, new()
	{
		/// <summary>
		/// The slot to fill with the shortcut.
		/// </summary>
		public ShortcutSlotValue<T> slot = new ShortcutSlotValue<T>();
		/// <summary>
		/// The shortcut.
		/// </summary>
		public ShortcutSelection shortcut = new ShortcutSelection();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ShortcutSlotValueAssignment"/> class.
		/// </summary>
		public ShortcutSlotValueAssignment(){}

		/// <summary>
		/// Sets the shortcut slot assignment data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// The shortcut selection's fields are stored flat in this object in older data; a
			// "type" key means they are read from it.
			if(data.Contains<int>("type"))
			{
				this.shortcut.SetData(data);
			}
		}

		/// <summary>
		/// Assigns the shortcut to the slot.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
		public void Assign(Combatant combatant, IDataCall call)
		{
			// A null created shortcut clears the slot, as SetShortcut handles null.
			this.slot.SetShortcut(combatant, this.shortcut.Create(combatant), call);
		}

		/// <summary>
		/// Check assignment.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
		public bool Check(Combatant combatant, IDataCall call)
		{
			Combatant owner = null;

			// The owner is needed because a group slot may belong to another member, and the check
			// is made against that owner.
			IShortcut shortcut = this.slot.GetShortcut(combatant, out owner, call);
			return this.shortcut.Check(owner, shortcut);
		}

		public override string ToString()
		{
			return this.slot+" == "+this.shortcut;
		}
	}
}
