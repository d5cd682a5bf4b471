/*
 * Decides which portrait source a menu shows, the selected button's content or the menu user, and
 * asks that source for the configured portrait type. Without a source, or on the overloads that
 * take none, no portrait is produced.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class MenuPortraitSelection : BaseData, IPortraitSelection
	{
		[EditorHelp("Show User", "Show a portrait of the menu screen's user instead of a selected button's content.")]
		public bool showUser = false;
		[EditorHelp("Portrait Type", "Select the portrait type that will be displayed.", "")]
		public AssetSelection<PortraitTypeAsset>	portraitType = new AssetSelection<PortraitTypeAsset>();

		public MenuPortraitSelection()
		{}

		/// <summary>
		/// Neither this overload nor the data-call one can produce a portrait here. Only the
		/// overloads given a portrait source return one.
		/// </summary>
		public virtual IPortrait GetPortrait()
		{
			return null;
		}

		public virtual IPortrait GetPortrait(IDataCall call)
		{
			return null;
		}

		public virtual IPortrait GetPortrait(IPortraitContent portrait)
		{
			if (portrait != null)
			{
				return portrait.GetPortrait(this.portraitType);
			}
			return null;
		}

        /// <summary>
        /// With showUser on, the button source is ignored completely. A null user portrait then
        /// yields null rather than falling back to the button's portrait.
        /// </summary>
        public virtual IPortrait GetPortrait(IPortraitContent buttonPortrait, IPortraitContent userPortrait)
        {
            if (this.showUser == true)
            {
                if (userPortrait != null)
                {
                    return userPortrait.GetPortrait(this.portraitType);
                }
            }
            else if (buttonPortrait != null)
            {
                return buttonPortrait.GetPortrait(this.portraitType);
            }
            return null;
        }
    }
}
