using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Class to change one non-combined status value.
    /// </summary>
    public class CombatantStatusValueChangeSchematic : StatusValueChangeSchematic
    {
        /// <summary>
        /// The id of the status value to change.
        /// </summary>
        [EditorHelp("Status Value", "Select the status value the schematic will be used for.", "")]
        public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// Gets the foldout information.
		/// </summary>
		/// <returns>The foldout information.</returns>
		public override string GetFoldoutInfo()
		{
			// The status value prefix is shown only when an asset is selected; otherwise just the
			// base foldout info.
			return (this.status.StoredAsset != null ? this.status + ": " : "") + base.GetFoldoutInfo();
		}
    }
}
