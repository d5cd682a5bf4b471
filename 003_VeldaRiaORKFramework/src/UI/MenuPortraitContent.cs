/*
 * Builds a UIPortrait for a menu button or box: the main portrait selection is resolved first,
 * then each additional selection, all from the same button and user portrait sources.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    public class MenuPortraitContent : PortraitContent<MenuPortraitSelection>
    {
        public virtual UIPortrait GetPortrait(IPortraitContent buttonPortrait, IPortraitContent userPortrait)
        {
            UIPortrait portrait = new UIPortrait(this.mainPortrait.GetPortrait(buttonPortrait, userPortrait));
            // Each additional portrait is stored under its own contentID. An empty
            // additionalPortrait array yields just the main portrait.
            for (int i = 0; i < this.additionalPortrait.Length; i++)
            {
                portrait.AddAdditionalPortrait(this.additionalPortrait[i].contentID,
                    this.additionalPortrait[i].content.GetPortrait(buttonPortrait, userPortrait));
            }
            return portrait;
        }
    }
}
