using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class for assigning a shortcut to a shortcut slot.
	/// </summary>
	public class ShortcutSlotAssignment : BaseData
	{
		/// <summary>
		/// The shortcut slot.
		/// </summary>
		public ShortcutSlot slot = new ShortcutSlot();
		/// <summary>
		/// The shortcut.
		/// </summary>
		public ShortcutSelection shortcut = new ShortcutSelection();

		/// <inheritdoc/>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// The shortcut selection reads from the same data object, but only when a "type" entry
			// is present.
			if (data.Contains<int>("type"))
			{
				this.shortcut.SetData(data);
			}
		}
		
		/// <summary>
		/// Assigns the shortcut to the given combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Assign(Combatant combatant)
		{
			this.slot.SetShortcut(combatant, this.shortcut.Create(combatant));
		}
		
		/// <summary>
		/// Checks the shortcut of the given combatant.
		/// </summary>
		/// <returns><c>true</c>, if check successful, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool Check(Combatant combatant)
		{
			Combatant owner = null;
			// The slot may resolve to another combatant, and the selection is checked against that
			// one.
			var shortcut = this.slot.GetShortcut(combatant, out owner);
			return this.shortcut.Check(owner, shortcut);
		}

		#region Operators
		/// <inheritdoc/>
		public override string ToString()
		{
			return slot.ToString() + " == " + shortcut.ToString();
		}
		#endregion
	}
}
