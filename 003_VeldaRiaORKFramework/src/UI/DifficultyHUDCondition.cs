using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Difficulty HUD condition.
	/// </summary>
	[EditorSettingInfo("Difficulty", "Check the game's difficulty.")]
	public class DifficultyHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		/// <summary>The check settings.</summary>
		public DifficultyCheck check = new DifficultyCheck();
		
		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.DifficultyHUDCondition"/> class.
		/// </summary>
		public DifficultyHUDCondition()
		{
		}
		
		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// To string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "Difficulty";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// The call is not used; only the game's current difficulty is checked.
			return this.check.Check();
		}
		
		/// <summary>
		/// Register the specified call, notify and unregisterHandlers.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Unregister handlers.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// The same notify must be passed to Unregister, or the handler stays attached to the
			// game.
			ORK.Game.DifficultyChanged += notify;
		}
		/// <summary>
		/// Unregister the specified call and notify.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			ORK.Game.DifficultyChanged -= notify;
		}
	}
}
