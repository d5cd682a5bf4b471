using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base type (ignoring type argument).
	/// </summary>
	public abstract class BaseSVDInputOption : BaseTypeData
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected BaseSVDInputOption() : base()
		{
			
		}
	}

	/// <summary>
	/// A base class for an input option, which is responsible for setting up the input.
	/// </summary>
	public abstract class BaseSVDInputOption<T> : BaseSVDInputOption
		where T : IObjectSelection, new()
	{
		/// <summary>
		/// Gets the input content.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="enableTooltip">Enable the tooltip (if the content supports it)?</param>
		/// <param name="canDecrease">Can the option be decreased (-1)?</param>
		/// <param name="canIncrease">Can the option be increased (+1)?</param>
		/// <param name="availablePoints">Is there any available points?</param>
		/// <param name="canAccept">Can accept the dialogue?</param>
		/// <param name="canCancel">Can cancel the dialogue?</param>
		/// <returns>The input content.</returns>
		public abstract UIInputContent GetContent(
			IDataCall call,
			Combatant combatant,
			bool enableTooltip,
			bool canDecrease,
			bool canIncrease,
			int availablePoints,
			bool canAccept,
			bool canCancel);

		/// <summary>
		/// Creates the input content.
		/// </summary>
		/// <param name="content">The called content, which is overwriting the display settings.</param>
		/// <param name="enableTooltip">Enable the tooltip (if the content supports it)?
		/// Which is only true if it's selected (hovering over).</param>
		/// <returns>The input content.</returns>
		public virtual V CreateContent<V>(
			IContent content,
			bool enableTooltip) where V : UIInputContent, new()
		{
			// Display settings come from the configured main content; the called content then
			// replaces placeholder parts such as the name.
			V inputContent = this.content.GetContent<V>();
			inputContent.ReplaceContent(content);

			if(this.addDescription == true)
			{
				inputContent.Description = this.description.Current;
				// The description gets the same replacement, so placeholders inside it resolve
				// against the same called content.
				inputContent.Description.ReplaceContent(content);
			}

			// Tooltips are only added while the input is selected, and only when enabled in the
			// settings.
			if(this.addTooltip == true && enableTooltip == true)
			{
				inputContent.Tooltip = new InputTooltipContent(inputContent);
			}

			// Custom input settings are applied last, after all of the content has been set.
			this.customInput.Use(inputContent);

			return inputContent;
		}

		/// <summary>
		/// Updates the content after changing the input.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="canDecrease">Can the option be decreased (-1)?</param>
		/// <param name="canIncrease">Can the option be increased (+1)?</param>
		/// <param name="availablePoints">Is there any available points?</param>
		/// <param name="canAccept">Can accept the dialogue?</param>
		/// <param name="canCancel">Can cancel the dialogue?</param>
		public abstract void UpdateInput(
			IDataCall call,
			UIInputContent input,
			Combatant combatant,
			bool canDecrease,
			bool canIncrease,
			int availablePoints,
			bool canAccept,
			bool canCancel);

		/// <summary>
		/// Sets the new value.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		public abstract void SetNewValue(IDataCall call, UIInputContent input, Combatant combatant);

		/// <summary>
		/// Is this for accepting the changes?
		/// </summary>
		public virtual bool IsAccept
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Does it need to be selected before accepting?
		/// </summary>
		public virtual bool AcceptOnlyHere
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Is this for cancelling the changes?
		/// </summary>
		public virtual bool IsCancel
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Does it need to be selected before cancelling?
		/// </summary>
		public virtual bool CancelOnlyHere
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Decreasing is allowed; allows to make a distribution point available again.
		/// </summary>
		public virtual bool CanDecrease
		{
			// False by default, so points given to an option can't be reclaimed unless a subclass
			// allows it.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the preview as preview info.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="info">The status preview info.</param>
		public virtual void GetPreview(IDataCall call, UIInputContent input, Combatant combatant, StatusPreviewInformation info)
		{
			// nothing to do.
		}

		/// <summary>
		/// Visual settings of the input content.
		/// </summary>
		[EditorFoldout("Input Content",
			"The content of the input, e.g. the name of the option.",
			"")]
		[EditorLabel(
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\nValue Content:" +
			"\n<value> = current value, <min> = minimum value, <max> = maximum value" +
			"\n<startvalue> = original (base) value, <change> = change to start value")]
		public UICustomInputSettings customInput = new UICustomInputSettings();

		/// <summary>
		/// Should the input add a tooltip to itself?
		/// </summary>
		[EditorHelp("Add Tooltip",
			"Hovering the cursor over this button will show a tooltip."
			+"\nThe tooltip will use the content and description defined here.")]
		public bool addTooltip = false;

		/// <summary>
		/// The input's main content.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Main Content")]
		[EditorLanguageExport("InputOption")]
		public Content content = new Content("<name>");

		/// <summary>
		/// Should the input add a description to itself?
		/// </summary>
		[EditorFoldout("Description",
			"Optionally add a description to the input.",
			"")]
		[EditorHelp("Add Description",
			"Add a description to the input.", "")]
		public bool addDescription = false;

		/// <summary>
		/// The input's description.
		/// </summary>
		[EditorEndFoldout(2)]
		[EditorCondition("addDescription", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorHelp("Description Content",
			"The description content of this input.", "")]
		[EditorLanguageExport("Description")]
		public LanguageData<TextImageContent> description;
	}
}
