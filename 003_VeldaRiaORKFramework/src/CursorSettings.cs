using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Cursor settings: the mouse cursor textures shown for the default cursor and while selecting
	/// targets.
	/// </summary>
	public class CursorSettings : BaseData
	{
		[EditorArray("Add Cursor", "Adds a cursor texture.", "", "Remove", "Removes this cursor texture.", "")]
		public CursorTextureSettings[] cursor = new CursorTextureSettings[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CursorSettings"/> class.
		/// </summary>
		public CursorSettings()
		{

		}

		/// <summary>
		/// Shows the cursor of a cursor type; a type without texture shows the system cursor.
		/// </summary>
		/// <param name="type">The cursor type.</param>
		public void ShowCursor(CursorType type)
		{
			for (int i = 0; i < this.cursor.Length; i++)
			{
				if (this.cursor[i].type == type)
				{
					Cursor.SetCursor(this.cursor[i].texture, this.cursor[i].hotSpot, CursorMode.Auto);
					return;
				}
			}
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		}

		/// <summary>
		/// Shows the target cursor of a target selection while the cursor is over a UI box.
		/// </summary>
		/// <returns><c>true</c> if the cursor is over a UI box.</returns>
		/// <param name="user">The user selecting targets.</param>
		/// <param name="shortcut">The used shortcut.</param>
		public bool ShowTargetOverBox(Combatant user, IShortcut shortcut)
		{
			if (Maki.UI.IsCursorOver)
			{
				this.ShowTarget(TargetSelectionSettings.Get(shortcut), CursorType.TargetSelfNone,
					CursorType.TargetAllyNone, CursorType.TargetEnemyNone, CursorType.TargetAllNone);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shows the valid target cursor of a target selection.
		/// </summary>
		/// <param name="targetSelection">The target selection.</param>
		public void ShowTargetValid(TargetSelectionSettings targetSelection)
		{
			this.ShowTarget(targetSelection, CursorType.TargetSelfValid,
				CursorType.TargetAllyValid, CursorType.TargetEnemyValid, CursorType.TargetAllValid);
		}

		/// <summary>
		/// Shows the invalid target cursor of a target selection.
		/// </summary>
		/// <param name="targetSelection">The target selection.</param>
		public void ShowTargetInvalid(TargetSelectionSettings targetSelection)
		{
			this.ShowTarget(targetSelection, CursorType.TargetSelfInvalid,
				CursorType.TargetAllyInvalid, CursorType.TargetEnemyInvalid, CursorType.TargetAllInvalid);
		}

		/// <summary>
		/// Shows the cursor matching the targets of a target selection; without one the default cursor.
		/// </summary>
		private void ShowTarget(TargetSelectionSettings targetSelection,
			CursorType self, CursorType ally, CursorType enemy, CursorType all)
		{
			if (targetSelection == null)
			{
				this.ShowCursor(CursorType.Default);
			}
			else if (targetSelection.TargetSelf())
			{
				this.ShowCursor(self);
			}
			else if (targetSelection.TargetAlly())
			{
				this.ShowCursor(ally);
			}
			else if (targetSelection.TargetEnemy())
			{
				this.ShowCursor(enemy);
			}
			else
			{
				this.ShowCursor(all);
			}
		}
	}

	/// <summary>
	/// The texture shown as mouse cursor for a cursor type.
	/// </summary>
	public class CursorTextureSettings : BaseData
	{
		[EditorHelp("Cursor Type", "Select the cursor type this texture is shown for.", "")]
		public CursorType type = CursorType.Default;

		[EditorHelp("Texture", "The texture shown as cursor.", "")]
		public Texture2D texture;

		[EditorHelp("Hot Spot", "The offset from the texture's top left corner to the cursor's target point.", "")]
		public Vector2 hotSpot = Vector2.zero;
	}
}
