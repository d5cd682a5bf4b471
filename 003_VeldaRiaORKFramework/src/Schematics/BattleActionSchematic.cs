using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// Battle action handler.
	/// </summary>
	public class BattleActionSchematic : Schematic
	{
		protected bool cameraBlocked = false;
		protected bool resetCameraBlock = false;
		protected bool ignoreCameraBlock = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Schematics.BattleActionSchematic"/> class.
		/// </summary>
		/// <param name='asset'>
		/// Asset.
		/// </param>
		public BattleActionSchematic (MakinomSchematicAsset asset)
			: base (asset)
		{
		}

		/// <summary>
		/// Sets the ignore block.
		/// </summary>
		public virtual void SetIgnoreBlock ()
		{
			this.ignoreCameraBlock = true;
		}

		#region Protected

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.Schematics.BattleActionSchematic"/> can perform
		/// camera.
		/// </summary>
		/// <value>
		/// <c>true</c> if perform camera; otherwise, <c>false</c>.
		/// </value>
		public override bool PerformCamera
		{
			get
			{
				// The camera runs only when not blocked, and only for the latest active action
				// unless combat is not dynamic.
				return
					(this.cameraBlocked == false) &&
					(ORK.Battle.Actions.IsLatestActive (this.starter as BaseAction) || ORK.Battle.IsDynamicCombat == false);
			}
		}

		protected override void StartSetup ()
		{
			base.StartSetup ();
			// This flag is recomputed on every start. ignoreCameraBlock is never reset here, so
			// once set it applies to later runs.
			this.cameraBlocked = false;
			if (ORK.BattleCamera.IsBlockSchematics && this.ignoreCameraBlock == false)
			{
				this.cameraBlocked = true;
			}
			// When not blocked, this schematic sets the camera's animation block and marks it for
			// release in EndSetup.
			if (this.cameraBlocked == false)
			{
				ORK.BattleCamera.BlockedByAnimation (true);
				this.resetCameraBlock = true;
			}
		}

		protected override void EndSetup ()
		{
			// Only a block this schematic set is released.
			if (this.resetCameraBlock == true)
			{
				ORK.BattleCamera.BlockedByAnimation (false);
			}
			base.EndSetup ();
		}

		#endregion	
	}
}
