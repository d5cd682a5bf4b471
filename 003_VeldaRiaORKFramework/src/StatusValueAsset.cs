namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value asset.
	/// </summary>
	public class StatusValueAsset : VeldaRia.Makinom.MakinomGenericAssetWithType<StatusValueSetting, StatusTypeAsset>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName 
		{ 
			// This is the name under which the asset type is shown.
			get 
			{ 
				return "Status Value"; 
			} 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueAsset"/> class.
		/// </summary>
		public StatusValueAsset () : base() 
		{

		}
	}
}
