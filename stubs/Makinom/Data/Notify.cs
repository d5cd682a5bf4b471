// Stand-in for the base framework (VeldaRia.Makinom): the notify delegates of events and callbacks.

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Simple notification without arguments.
	/// </summary>
	public delegate void Notify();

	/// <summary>
	/// Notification with a bool result.
	/// </summary>
	public delegate void NotifyBool(bool value);

	/// <summary>
	/// Notification with an int value.
	/// </summary>
	public delegate void NotifyInt(int value);

	/// <summary>
	/// Check callback, returns true when the check passes.
	/// </summary>
	public delegate bool NotifyCheck();

}
