namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The general status effect database asset.
	/// Use <see cref="StatusEffectSetting"/> for its data.
	/// </summary>
	public class StatusEffectAsset : 
		Makinom.MakinomGenericAssetWithType<StatusEffectSetting, StatusEffectTypeAsset>
	{
		/// <summary>
		/// This name identifies the asset type as a status effect in the data setup.
		/// </summary>
		public override string DataName
		{
			get { return "Status Effect"; }
		}
	}
}
