using UnityEngine;

using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// ORK handler.
	/// </summary>
	[AddComponentMenu ("")]
	public sealed class ORKHandler : MonoBehaviour
	{
	}
}
