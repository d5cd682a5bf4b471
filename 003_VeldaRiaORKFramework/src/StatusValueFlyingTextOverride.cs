/*
 * Pairs one selected status value asset with an array of flying text settings, each wrapped in
 * AlliedStateSettings, that replace that status value's own flying texts. The array starts empty.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
namespace VeldaRia.ORKFramework
{
    public class StatusValueFlyingTextOverride : VeldaRia.Makinom.BaseData
    {
        [EditorHelp("Status Value", "Select the status value which's flying texts will be overruled.")]
        public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();
        [EditorArray("Add Flying Text", "Add flying text settings.", "", "Remove", "Remove this flying text settings.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Flying Text", "Define the flying texts that will be displayed and for which group they're used.", "" })]
        public AlliedStateSettings<StatusValueFlyingTextSettings>[] flyingText = new AlliedStateSettings<StatusValueFlyingTextSettings>[0];
    }
}
