using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Quest task asset.
	/// </summary>
	[Serializable]
	public class QuestTaskAsset : MakinomGenericAssetWithType<QuestTaskSetting, QuestAsset>
	{
		#region ----Constructors----
		/// <summary>
		/// Initializes a new instance of the <see cref="QuestTaskAsset"/> class.
		/// </summary>
		public QuestTaskAsset()
			: base()
		{
		}

		#endregion

		#region ----Methods----

		/// <summary>
		/// The display name for this asset kind; quest tasks are typed by their quest asset.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Quest Task";
			}
		}

		#endregion
	}
}
