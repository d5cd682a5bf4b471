using System;
using Elsewhere.Battle;
using UnityEngine;
using static VeldaRia.Makinom.Maki.Game;

namespace Elsewhere.Host
{
	/// <summary>
	/// Places the game's single-press QTE judge on a GameObject, opens its window through
	/// qte_active, presses Space in it and prints the judged qte_result.
	/// </summary>
	public static class QteRun
	{
		/// <summary>
		/// Runs one QTE window with a press 400 ms after it opened and returns qte_result
		/// (0=PERFECT 1=GOOD 2=MISS).
		/// </summary>
		public static int Run()
		{
			GameObject qte = new GameObject("QTE");
			qte.AddComponent<QTEJudge>();

			Variables.Set("qte_active", 1);
			EngineHost.Frame(0.02f);
			Console.WriteLine("QTE: window open (qte_active=1), Space pressed after 400 ms");
			EngineHost.PressKey(KeyCode.Space);
			EngineHost.Frame(0.4f);
			EngineHost.ReleaseKey(KeyCode.Space);
			EngineHost.Frame(0.02f);

			int result = Variables.GetInt("qte_result");
			Console.WriteLine("QTE: qte_result=" + result + " (" + (MoveResult)result + "), qte_active=" + Variables.GetInt("qte_active"));
			UnityEngine.Object.Destroy(qte);
			return result;
		}
	}
}
