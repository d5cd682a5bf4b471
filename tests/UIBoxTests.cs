using Elsewhere.Host;
using Elsewhere.UI;
using TMPro;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework;
using Xunit;
using static VeldaRia.Makinom.Maki.Game;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The base framework's UI boxes as the core and the game use them: closing, inputs given as
	/// components, input filters.
	/// </summary>
	public class UIBoxTests
	{
		/// <summary>
		/// Presses a key for a frame.
		/// </summary>
		private static void Press(KeyCode key)
		{
			EngineHost.PressKey(key);
			EngineHost.Frame(Program.FrameTime);
			EngineHost.ReleaseKey(key);
			EngineHost.Frame(Program.FrameTime);
		}

		[Fact]
		public void AClosedLockBoxIsInactiveAndTheNextAttemptStartsAfresh()
		{
			Core.Start(ProjectData.Create());
			// the game's lock box: a guarded choice box with a lock of four slots (answer 0000)
			GameObject prefab = new GameObject("Lock Box");
			prefab.SetActive(false);
			GameObject area = new GameObject("LockMinigame Area");
			area.transform.SetParent(new GameObject("Dialogue Area").transform);
			area.transform.parent.SetParent(prefab.transform);
			for (int i = 0; i < 4; i++)
			{
				GameObject slot = new GameObject("Slot" + i);
				slot.transform.SetParent(area.transform);
				new GameObject("DigitText").AddComponent<TextMeshProUGUI>().transform.SetParent(slot.transform);
				new GameObject("UpArrow").AddComponent<CanvasGroup>().transform.SetParent(slot.transform);
				new GameObject("DownArrow").AddComponent<CanvasGroup>().transform.SetParent(slot.transform);
			}
			prefab.AddComponent<GuardedUIBoxComponent>();
			prefab.AddComponent<LockMinigameController>();
			ContentQuestionControl question = new ContentQuestionControl();
			question.uiBox.box.box.SetAsset(ProjectData.Add<UIBoxAsset, UIBoxSetting>(Maki.Data.ProjectAsset, new UIBoxSetting()));
			question.uiBox.box.StoredAsset.Settings.prefab.SetAsset(prefab);

			// the first attempt: a digit turned up, then the box closed by its 'No' choice
			question.Show(null, null, null);
			UIBoxComponent first = (UIBoxComponent)Maki.UI.Focus;
			UIBoxTests.Press(KeyCode.UpArrow);
			first.InputAccepted(1);
			Assert.False(first.gameObject.activeSelf);
			UIBoxTests.Press(KeyCode.UpArrow);
			UIBoxTests.Press(KeyCode.Return);
			Assert.Equal(0, Variables.GetInt("lock_minigame_done"));

			// the second attempt: 0000 submitted is the answer
			question.Show(null, null, null);
			UIBoxTests.Press(KeyCode.Return);
			Assert.Equal(1, Variables.GetInt("lock_minigame_done"));
			Assert.Equal(1, Variables.GetInt("lock_minigame_success"));
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
		}
	}
}
