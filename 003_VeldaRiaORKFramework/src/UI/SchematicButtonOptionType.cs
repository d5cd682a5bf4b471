using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Schematic button option type.
    /// </summary>
    [EditorSettingInfo("Schematic Button", "A button to start a schematic.", listName = "Button/Schematic Button")]
    public class SchematicButtonOptionType : BaseOptionType
    {
        /// <summary>
        /// The schematic to start.
        /// </summary>
        [EditorHelp("Schematic", "Select a schematic asset that will be started.", "")]
        public AssetSource<MakinomSchematicAsset> schematic = new AssetSource<MakinomSchematicAsset>();

        /// <summary>
        /// Closes the options menu.
        /// </summary>
        [EditorHelp("Close Menu", "Closes the options menu.")]
        public bool close = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.SchematicButtonOptionType"/> class.
        /// </summary>
        public SchematicButtonOptionType()
        {

        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.SchematicButtonOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return this.close == true ? "Schematic Button (Close)" : "Schematic Button";
        }

        /// <summary>
        /// Indicates if the value of the content can reset.
        /// </summary>
        /// <value><c>true</c> if can reset; otherwise, <c>false</c>.</value>
        public override bool CanReset
        {
            get
            {
                // The button only starts a schematic, so it holds no value to reset.
                return false;
            }
        }

        /// <summary>
        /// Indicates if the content is a button.
        /// </summary>
        /// <value><c>true</c> if is button; otherwise, <c>false</c>.</value>
        public override bool IsButton
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override UIInputContent GetContent(OptionsMenu menu)
        {
            return CreateContent<UIButtonInputContent>();
        }

        /// <summary>
        /// Use the button content to run an action.
        /// </summary>
        /// <param name="menu">Options menu instance.</param>
        /// <param name="input">Input content instance.</param>
        public override void UseButton(OptionsMenu menu, UIInputContent input)
        {
            // With no schematic selected the button can still close the menu.
            if (this.schematic.StoredAsset != null)
            {
                // This option is passed as the starting object, and the game's paused state is
                // passed on to the schematic.
                Schematic.Play(this.schematic.StoredAsset, this, null, null, null, Maki.Game.Paused);
            }

            // Close runs right after starting the schematic, whether or not one was started.
            if (this.close == true)
            {
                menu.Close();
            }
        }
    }
}
