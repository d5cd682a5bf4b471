using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Custom event data class containing data used to add or remove scene IDs.
	/// </summary>
	public class SceneIDChange<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// Define the type of the scene ID used.
		/// </summary>
		[EditorHelp("Scene ID Type", "Select the type of the scene ID that will be changed:\n- Item: The scene ID of an item collector.\n- Battle: The scene ID of a battle or combatant spawner.", "")]
		public SceneIDChangeType type = SceneIDChangeType.Item;

		/// <summary>
		/// Remove the scene ID.
		/// </summary>
		[EditorHelp("Remove", "The scene ID will be removed, making the scene content available again.", "")]
		public bool remove = false;

		/// <summary>
		/// Stores the ID.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Scene ID")]
		public FloatValue<T> sceneID = new FloatValue<T>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SceneIDChange{T}"/> class.
		/// </summary>
		public SceneIDChange()
		{
		}

		/// <summary>
		/// Perform a scene ID change on the given scene name with data from a data call.
		/// </summary>
		public void Change(string sceneName, IDataCall call)
		{
			// 'remove' is inverted before the call. false marks the item collected or the battle
			// finished, and true clears the mark. Any other type changes nothing.
			if (this.type == SceneIDChangeType.Item)
			{
				// The cast truncates toward zero, e.g. 3.7 becomes ID 3 and -1.5 becomes -1.
				ORK.Game.Scene.ItemCollected(sceneName, (int)this.sceneID.GetValue(call), !this.remove);
			}
			else if (SceneIDChangeType.Battle == this.type)
			{
				ORK.Game.Scene.BattleFinished(sceneName, (int)this.sceneID.GetValue(call), !this.remove);
			}
		}
	}
}
