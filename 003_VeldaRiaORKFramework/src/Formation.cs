using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Formation for groups and battle spots, used in all other data/components.
	/// </summary>
	/// <seealso cref="VeldaRia.Makinom.BaseIndexData"/>
	[System.Serializable]
	public class Formation : BaseIndexData
	{
		/// <summary>
		/// The name of this formation.
		/// </summary>
		[EditorHelp("Name", "The name of this formation.", "")]
		[EditorFoldout("Base Settings", "Set the name and base settings of this formation.\nFormations can be used by groups (combatants) to change how they follow their leader in the move AI or be placed in battles, placing battle spots.", "")]
		[EditorWidth(true)]
		public string name = "";
		
		/// <summary>
		/// Defines if a grid formation is used.
		/// If used, the formation has to work with the grid as well (you have to place the leader, etc.)
		/// </summary>
		[EditorHelp("Use Grid Formation", "Use a grid formation in combination with this formation.\nIf this formation is used, the group will also use the selected grid formation during grid battles.", "")]
		[EditorSeparator]
		public bool useGridFormation = false;
		/// <summary>
		/// The grid formation used by a group (only during grid battles).
		/// </summary>
		[EditorHelp("Grid Formation", "Select the grid formation that will be used (only during grid battles).", "")]
		[EditorCondition("useGridFormation", true)]
		[EditorEndCondition]
		public AssetSelection<BattleGridFormationAsset> gridFormation = new AssetSelection<BattleGridFormationAsset>();
		
		/// <summary>
		/// Movement AI positions/battle positions will be placed on the ground.
		/// </summary>
		[EditorHelp("Place On Ground", "The formation positions will be placed directly on the ground, using a raycast to find the ground.\nIf disabled, the positions will remain at their original position.", "")]
		[EditorSeparator]
		public bool onGround = false;
		/// <summary>
		/// The distance of the raycast, to place the positions on ground.
		/// </summary>
		[EditorHelp("Distance", "The distance used for the raycast.", "")]
		[EditorCondition("onGround", true)]
		public float distance = 100.0f;
		/// <summary>
		/// The layer mask used for the raycast, to place the positions on ground.
		/// </summary>
		[EditorHelp("Layer Mask", "The layer mask used for the raycast.\nSelect the layers that will be recognized as the ground.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public LayerMask layerMask = ~0;
		
		/// <summary>
		/// Distance in the editor, to display the positions.
		/// </summary>
		[EditorHelp("Editor Distance", "The maximum distance displayed in the editor.", "")]
		[EditorFoldout("Field Positions", "Formation positions used in the field (i.e. out of battle).\nThe position is used by the move AI when following the leader.", "")]
		[EditorLimit(5.0f)]
		public float editorFieldDistance = 5.0f;
		/// <summary>
		/// Field positions used by the move AI when following the leader.
		/// </summary>
		[EditorCallback("editor:FieldFormation")]
		[EditorArray("Add Position", "Adds a move AI position to this formation.\nFormation positions are used in the order they're added here, the leader is always at the center (X=0, Y=0, Z=0) of the formation, the first formation position (0) being used for the first member that isn't the leader, 2nd position for the 2nd member, etc.", "", "Remove", "Remove this position from the formation.", "", isMove = true, foldout = true, foldoutText = new[] {"Formation Position", "Define the settings for this formation position.\nFormation positions are used in the order they're added here, the leader is always at the center (X=0, Y=0, Z=0) of the formation, the first formation position (0) being used for the first member that isn't the leader, 2nd position for the 2nd member, etc.", ""})]
		[EditorEndFoldout]
		public FormationPosition[] fieldPosition = new FormationPosition[0];
		
		/// <summary>
		/// Distance in the editor, to display the positions.
		/// </summary>
		[EditorHelp("Editor Distance", "The maximum distance displayed in the editor.", "")]
		[EditorFoldout("Battle Positions", "Formation positions used in battles.\nThe position is used by the move AI when following the leader and to place battle spots.", "")]
		[EditorLimit(5.0f)]
		public float editorBattleDistance = 5.0f;
		/// <summary>
		/// Battle positions used in battles, to control where the members will be placed and also used by the move AI, when following the leader in battle.
		/// </summary>
		[EditorCallback("editor:BattleFormation")]
		[EditorArray("Add Position", "Adds a battle position to this formation.\nFormation positions are used in the order they're added here, the leader is always at the center (X=0, Y=0, Z=0) of the formation, the first formation position (0) being used for the first member that isn't the leader, 2nd position for the 2nd member, etc.", "", "Remove", "Remove this position from the formation.", "", isMove = true, foldout = true, foldoutText = new string[] {"Formation Position", "Define the settings for this formation position.\nFormation positions are used in the order they're added here, the leader is always at the center (X=0, Y=0, Z=0) of the formation, the first formation position (0) being used for the first member that isn't the leader, 2nd position for the 2nd member, etc.", ""})]
		[EditorEndFoldout]
		public FormationPosition[] battlePosition = new FormationPosition[0];
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Formation"/> class.
		/// </summary>
		public Formation() : base()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Formation"/> class.
		/// </summary>
		/// <param name="name">The name of the formation, set in 'EditorName'.</param>
		public Formation(string name) : base(name)
		{
			// EditorName reads and writes this field, so the given name is stored here as well.
			this.name = name;
		}
		
		/// <summary>
		/// Gets or sets the name of the formation.
		/// Can be used by the editor if no name is specified. Reflection used.
		/// </summary>
		public override string EditorName
		{
			// EditorName maps straight onto the name field, so renaming in the editor changes the
			// formation's name.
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
		/// Places a position on the ground.
		/// </summary>
		public Vector3 Place(Vector3 position)
		{
			// If onGround is off, the position is returned unchanged. The same happens when the
			// raycast misses or the horizontal plane is neither XZ nor XY.
			if(onGround == true)
			{
				RaycastOutput output;
				// One output variable serves both plane types; it is only read after a successful
				// hit.
				if(Maki.GameSettings.horizontalPlane == HorizontalPlaneType.XZ)
				{
					// The ray starts 10 units above the position and is 10 units longer. Ground
					// slightly above the position is still found, and the reach below it stays at
					// distance. For example, y = 2 and distance = 100 cast from y = 12 down to y =
					// -98.
					if(RaycastHelper.Raycast(position + Vector3.up * 10.0f, -Vector3.up, out output, this.distance + 10.0f, this.layerMask))
					{
						// The hit point replaces the whole input position, not only its height.
						return output.point;
					}
				}
				else if(HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane)
				{
					// In the XY plane the ray starts at the position itself, without the 10-unit
					// lift, and covers distance along -Y.
					if(RaycastHelper.Raycast(position, -Vector2.up, out output, this.distance, this.layerMask))
					{
						return output.point;
					}
				}
			}
			// Fallback for a disabled ground placement, a missed ray or another plane type.
			return position;
		}
	}
}
