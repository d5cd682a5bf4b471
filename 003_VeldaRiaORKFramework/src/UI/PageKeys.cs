/*
 * Turns input into page changes for a UI box that has more than one page. AcceptNext lets the
 * accept key move to the next page, and UsePageKeys reads separate next and previous keys. Both
 * report the step (+1 or -1) through the notify callback and return whether the input was handled.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Page keys.
	/// </summary>
	public class PageKeys : BaseData
	{
		[EditorHelp("Accept Next Page", "The 'Accept' input key (and 'Ok' button) will select the next page.")]
		public bool acceptNext = false;

		[EditorHelp("Use Change Keys", "The page can be changed by keys.\nChanging pages is only possible if more than one page is available.")]
		public bool usePageKeys = false;
		/// <summary>
		/// Audio: Next Page.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("usePageKeys", true)]
		[EditorFoldout("Next Page", "Select the key used to select the next page.")]
		public AudioInputSelection nextPageKey = new AudioInputSelection();
		/// <summary>
		/// Audio: Previous Page.
		/// </summary>
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorFoldout("Previous Page", "Select the key used to select the previous page.")]
		public AudioInputSelection prevPageKey = new AudioInputSelection();

		public PageKeys()
		{
		}

		public bool AcceptNext(int inputID, IUIBox box, int pages, NotifyInt notify)
		{
			if (this.acceptNext && InputKey.GetButton(box.BoxSettings.Controls.acceptKey.StoredAsset, inputID) &&
				Maki.Control.CheckAcceptAllowed())
			{
				// With only one page the accept press is still handled and true is returned, but
				// no sound plays and notify is not called.
				if (pages > 1)
				{
					// When change keys are enabled, the next-page key's own clip plays instead of
					// the box's accept sound.
					if (this.usePageKeys)
					{
						this.nextPageKey.PlayClip(box);
					}
					else
					{
						box.BoxSettings.Audio.Play(UIBoxAudioType.Accept);
					}
					notify(1);
				}
				return true;
			}
			return false;
		}

		public bool UsePageKeys(int inputID, IUIBox box, int pages, NotifyInt notify)
		{
			if (pages > 1 && this.usePageKeys)
			{
				// Next is checked before previous, so if both keys report pressed, only +1 is
				// sent.
				if (this.nextPageKey.GetButton(inputID))
				{
					notify(1);
					return true;
				}
				else if (this.prevPageKey.GetButton(inputID))
				{
					notify(-1);
					return true;
				}
			}
			return false;
		}
	}
}
