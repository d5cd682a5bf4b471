namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Action combo data.
	/// </summary>
	public class ActionComboAsset : VeldaRia.Makinom.MakinomGenericAsset<ActionComboSettings>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ActionComboAsset"/> class.
		/// </summary>
		public ActionComboAsset()
			: base()
		{
		}

		/// <summary>
		/// Gets the name of the resource type.
		/// </summary>
		/// <value>The name.</value>
		public override string DataName
		{
			get {
				// Fixed label for this data type; every action combo asset reports the same name.
				return "Action Combo";
			}
		}
	}
}
