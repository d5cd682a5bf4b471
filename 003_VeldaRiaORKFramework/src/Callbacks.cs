
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Callback used for console line added delegate.
	/// </summary>
	public delegate void ConsoleLineAdded(ConsoleTypeAsset consoleType, string text);

	/// <summary>
	/// Callback used to iterate over contents.
	/// </summary>
	/// <param name="content">The current content.</param>
	public delegate void GUIDIterate<T>(T content);

	/// <summary>
	/// Callback used to get a modified price.
	/// </summary>
	/// <param name="currency">The currency.</param>
	/// <param name="quantity">The quantity.</param>
	/// <returns>The modified price.</returns>
	public delegate int GetModifiedPrice(Currency currency, int quantity);
}
