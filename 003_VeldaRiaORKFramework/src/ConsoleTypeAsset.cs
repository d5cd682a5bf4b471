using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console type asset class.
	/// </summary>
	public class ConsoleTypeAsset : MakinomGenericAsset<ConsoleType>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTypeAsset"/> class.
		/// </summary>
		public ConsoleTypeAsset()
		{}

		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				// This fixed name matches the "Console Type" display name used in the text code
				// attribute on ConsoleType.
				return "Console Type";
			}
		}
	}
}
