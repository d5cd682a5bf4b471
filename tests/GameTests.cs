using Elsewhere.Battle;
using UnityEngine;
using static VeldaRia.Makinom.Maki.Game;
using Xunit;

// The engine stand-in and the global variables are shared by every test: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elsewhere.Tests
{
	public class GameTests
	{
		/// <summary>
		/// Opens a QTEJudge window through qte_active and presses Space pressMs after it opened
		/// (no press for a negative pressMs, until the window has run out).
		/// </summary>
		private static void RunWindow(float pressMs)
		{
			GameObject qte = new GameObject("QTE");
			qte.AddComponent<QTEJudge>();
			Variables.Set("qte_active", 1);
			// The window opens on this frame.
			EngineHost.Frame(0.02f);
			if(pressMs < 0)
			{
				EngineHost.Frame(0.6f);
			}
			else
			{
				EngineHost.PressKey(KeyCode.Space);
				EngineHost.Frame(pressMs / 1000f);
				EngineHost.ReleaseKey(KeyCode.Space);
			}
			Object.DestroyImmediate(qte);
		}

		[Theory]
		[InlineData(400f, MoveResult.Perfect)]
		[InlineData(300f, MoveResult.Good)]
		[InlineData(100f, MoveResult.Miss)]
		public void QTEJudgeGradesSpaceByTheMsSinceTheWindowOpened(float pressMs, MoveResult result)
		{
			RunWindow(pressMs);
			Assert.Equal((int)result, Variables.GetInt("qte_result"));
			Assert.Equal(0, Variables.GetInt("qte_active"));
		}

		[Fact]
		public void QTEJudgeWithoutAPressIsMissWhenTheWindowRunsOut()
		{
			RunWindow(-1);
			Assert.Equal((int)MoveResult.Miss, Variables.GetInt("qte_result"));
			Assert.Equal(0, Variables.GetInt("qte_active"));
		}
	}
}
