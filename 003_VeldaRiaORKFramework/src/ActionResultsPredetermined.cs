using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Predetermined results of an action: the results of the targets are decided before the
	/// action's calculation, which then uses them instead of its chances.
	/// </summary>
	/// <seealso cref="ActionResults"/>
	public class ActionResultsPredetermined : ActionResults
	{
		/// <summary>
		/// The results are only used for one calculation.
		/// </summary>
		public bool useOnce = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionResultsPredetermined"/> class.
		/// </summary>
		public ActionResultsPredetermined()
		{
		}
	}
}
