using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The UI Research Tree Creator settings.
	/// </summary>
	[Serializable]
	public class UIResearchTreeCreator : BaseData
	{
		/// <summary>
		/// The possible grow directions.
		/// </summary>
		public enum GrowDirection
		{
			/// <summary>
			/// Buttons will grow upwards.
			/// </summary>
			UpLeft,
			/// <summary>
			/// Buttons will grow upwards.
			/// </summary>
			UpCenter,
			/// <summary>
			/// Buttons will grow upwards.
			/// </summary>
			UpRight,
			/// <summary>
			/// Buttons will grow downwards.
			/// </summary>
			DownLeft,
			/// <summary>
			/// Buttons will grow downwards.
			/// </summary>
			DownCenter,
			/// <summary>
			/// Buttons will grow downwards.
			/// </summary>
			DownRight,
			/// <summary>
			/// Buttons will grow left.
			/// </summary>
			LeftUp,
			/// <summary>
			/// Buttons will grow left.
			/// </summary>
			LeftCenter,
			/// <summary>
			/// Buttons will grow left.
			/// </summary>
			LeftDown,
			/// <summary>
			/// Buttons will grow right.
			/// </summary>
			RightUp,
			/// <summary>
			/// Buttons will grow right.
			/// </summary>
			RightCenter,
			/// <summary>
			/// Buttons will grow right.
			/// </summary>
			RightDown,
		}

		/// <summary>
		/// The content provider.
		/// </summary>
		[EditorHelp("HUD Content Provider", "Select the 'HUD Content Provider' component " +
			"that handles displaying the research tree's content.")]
		[EditorInfo(allowSceneObjects = true), EditorSeparator]
		public HUDContentProviderComponent contentProvider = null;
		/// <summary>
		/// The button prefab.
		/// </summary>
		[EditorHelp("Button Prefab", "Select the prefab used to create buttons." +
			"\nRequires a 'Research Item UI Button Input' component on the prefab." +
			"\nIf none is selected, a button will be created from scratch.")]
		[EditorSeparator]
		public GameObject buttonPrefab = null;
		/// <summary>
		/// The button parent.
		/// </summary>
		[EditorHelp("Button Parent", "Select the game object that button prefabs will be parented to.")]
		[EditorInfo(allowSceneObjects = true)]
		public RectTransform buttonParent = null;
		/// <summary>
		/// The line prefab.
		/// </summary>
		[EditorHelp("Line Prefab", "Select the prefab used to create lines between research item buttons." +
			"\nLines are created from a button to the button it's research item's conditions depend on." +
			"\nRequires a 'UI Research Line' component on the prefab." +
			"\nIf none is selected, no lines will be created.")]
		[EditorSeparator]
		public GameObject linePrefab = null;
		/// <summary>
		/// The line parent.
		/// </summary>
		[EditorHelp("Line Parent", "Select the game object that line prefabs will be parented to.")]
		[EditorInfo(allowSceneObjects = true)]
		public RectTransform lineParent = null;
		/// <summary>
		/// The research tree.
		/// </summary>
		[EditorHelp("Research Tree", "Select the research tree that'll be used to create research item buttons.")]
		public AssetSelection<ResearchTreeAsset> researchTree =
			new AssetSelection<ResearchTreeAsset>();
		/// <summary>
		/// The spacing between buttons.
		/// </summary>
		[EditorHelp("Spacing", "The horizontal (X) and vertical (Y) spacing between buttons " +
			"of different tiers." +
			"\nTiers are created based on the research item conditions (requiring other research items).")]
		[EditorSeparator]
		public Vector2 spacing = new Vector2(200.0f, 200.0f);
		/// <summary>
		/// The grow direction.
		/// </summary>
		[EditorHelp("Grow Direction", "Select into which direction the research tree will grow.")]
		public GrowDirection growDirection = GrowDirection.UpCenter;

		/// <summary>
		/// Gets the calculated position for the research tree.
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="position">The start position.</param>
		/// <param name="tier">The tier.</param>
		/// <param name="index">The index.</param>
		/// <param name="max">The max number of buttons.</param>
		public Vector2 GetPosition(Vector2 position, int tier, int index, int max)
		{
			// Tier steps along the growth axis and index steps across it, both scaled by spacing;
			// a branch is picked only by the grow direction.
			if (this.growDirection == GrowDirection.UpLeft)
			{
				// Left variants step the index toward negative X, so index 0 sits at the start
				// position and later buttons go left.
				position.x -= (this.spacing.x * index);
				position.y += (this.spacing.y * tier);
			}
			else if (GrowDirection.UpCenter == this.growDirection)
			{
				// Centered rows are shifted back by half the row width so they straddle the start
				// X. With spacing 200 and max 3, indexes 0, 1, 2 give -200, 0 and +200.
				position.x += ((this.spacing.x * index) - (this.spacing.x * (max - 1)) / 2.0f);
				position.y += (this.spacing.y * tier);
			}
			else if (GrowDirection.UpRight == this.growDirection)
			{
				position.x += (this.spacing.x * index);
				position.y += (this.spacing.y * tier);
			}
			else if (GrowDirection.DownLeft == this.growDirection)
			{
				position.x -= (this.spacing.x * index);
				position.y -= (this.spacing.y * tier);
			}
			else if (GrowDirection.DownCenter == this.growDirection)
			{
				// Same centering as UpCenter. For max 1 the shift is zero, and for max 0 it
				// becomes +spacing/2, so callers should pass the real row count.
				position.x += ((this.spacing.x * index) - (this.spacing.x * (max - 1)) / 2.0f);
				position.y -= (this.spacing.y * tier);
			}
			else if (GrowDirection.DownRight == this.growDirection)
			{
				position.x += (this.spacing.x * index);
				position.y -= (this.spacing.y * tier);
			}
			else if (GrowDirection.LeftUp == this.growDirection)
			{
				// Horizontal growth swaps the roles, so tier moves along X and index moves along
				// Y.
				position.x -= (this.spacing.x * tier);
				position.y += (this.spacing.y * index);
			}
			else if (GrowDirection.LeftCenter == this.growDirection)
			{
				position.x -= (this.spacing.x * tier);
				// Centering is subtracted on Y, so higher indexes go downward. With spacing 200
				// and max 3, indexes 0, 1, 2 give +200, 0 and -200.
				position.y -= ((this.spacing.y * index) - (this.spacing.y * (max - 1)) / 2.0f);
			}
			else if (GrowDirection.LeftDown == this.growDirection)
			{
				position.x -= (this.spacing.x * tier);
				position.y -= (this.spacing.y * index);
			}
			else if (GrowDirection.RightUp == this.growDirection)
			{
				position.x += (this.spacing.x * tier);
				position.y += (this.spacing.y * index);
			}
			else if (GrowDirection.RightCenter == this.growDirection)
			{
				position.x += (this.spacing.x * tier);
				// Same Y centering as LeftCenter, mirrored to the right on X.
				position.y -= ((this.spacing.y * index) - (this.spacing.y * (max - 1)) / 2.0f);
			}
			else if (GrowDirection.RightDown == this.growDirection)
			{
				position.x += (this.spacing.x * tier);
				position.y -= (this.spacing.y * index);
			}

			// The start position arrives by value and is offset in place. Any direction not
			// matched above returns it unchanged.
			return position;
		}
	}
}
