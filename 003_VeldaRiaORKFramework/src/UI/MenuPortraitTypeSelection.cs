/*
 * Gates portrait display on showPortrait and hands the building to MenuPortraitContent. The result
 * either fills a button's Portrait or sets a UI box's portrait for a combatant.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    public class MenuPortraitTypeSelection : BaseData
    {
        [EditorCondition("showPortrait", true)]
        [EditorFoldout("Portrait Content", "Define the portrait types that will be displayed.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorAutoInit]
        public MenuPortraitContent portrait;
        [EditorHelp("Show Portrait", "Display the portrait of a selected button's content (if available).", "")]
        public bool showPortrait = false;

        public MenuPortraitTypeSelection()
        {}

        /// <summary>
        /// When showPortrait is off, the button's existing Portrait is left as it was.
        /// SetBoxPortrait clears its box instead.
        /// </summary>
        public virtual void SetButtonPortrait(UIInputContent content, IPortraitContent buttonPortrait, IPortraitContent userPortrait)
        {
            if (this.showPortrait == true)
            {
                content.Portrait = this.portrait.GetPortrait(buttonPortrait, userPortrait);
            }
        }

        /// <summary>
        /// The combatant is passed as the user source with no button source. Only selections with
        /// showUser on can yield a portrait here. The explicit null cast clears the box when
        /// portraits are disabled.
        /// </summary>
        public virtual void SetBoxPortrait(IUIBox box, Combatant combatant)
        {
            if (this.showPortrait == true)
            {
                box.SetPortrait(this.portrait.GetPortrait(null, combatant));
            }
            else
            {
                box.SetPortrait((UIPortrait)null);
            }
        }

        /// <summary>
        /// Returns null when disabled, so callers can use the result directly without checking
        /// showPortrait.
        /// </summary>
        public virtual UIPortrait GetPortrait(IPortraitContent buttonPortrait, IPortraitContent userPortrait)
        {
            return (this.showPortrait == false) ? null : this.portrait.GetPortrait(buttonPortrait, userPortrait);
        }
    }
}
