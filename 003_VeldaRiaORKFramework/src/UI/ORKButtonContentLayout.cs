using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The kind of content layout of a button.
	/// </summary>
	public enum ORKContentLayoutType
	{
		/// Only the text.
		Text,
		/// The text and an info text (e.g. quantity or use costs).
		Info
	}

	/// <summary>
	/// The kind of content layout of a slot button (e.g. equipment slot).
	/// </summary>
	public enum ORKSlotContentLayoutType
	{
		/// Only the content's text.
		Text,
		/// The slot's text and icon, with the content's text.
		SlotTextAndIcon
	}

	/// <summary>
	/// A text of a button's content layout, with the core's text codes of the displayed content.
	/// </summary>
	public class ORKContentLayout : BaseData
	{
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text of the button.", "")]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon\n" +
			"<quantity> = quantity, <info> = information (e.g. level, use costs), <price> = price")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>(new TextContent("<name>"));

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ORKContentLayout()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="text">The text.</param>
		public ORKContentLayout(string text)
		{
			this.text = new LanguageData<TextContent>(new TextContent(text));
		}

		/// <summary>
		/// Gets the text of a content.
		/// </summary>
		/// <param name="content">The content (or <c>null</c>).</param>
		/// <param name="combatant">The combatant the content is displayed for (or <c>null</c>).</param>
		/// <param name="price">The price text (or <c>null</c>).</param>
		/// <returns>The text.</returns>
		public virtual UIText GetText(IContent content, Combatant combatant, string price)
		{
			UIText result = new UIText(this.text.Current);
			ORKContentLayout.ReplaceCodes(result, content, combatant, price);
			return result;
		}

		/// <summary>
		/// Checks if the text displays reuse times.
		/// </summary>
		/// <returns><c>true</c> if it does.</returns>
		public virtual bool ContainsReuseTime()
		{
			return new UIText(this.text.Current).Contains("<reuse");
		}

		/// <summary>
		/// Replaces the content's text codes of a text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="content">The content (or <c>null</c>).</param>
		/// <param name="combatant">The combatant the content is displayed for (or <c>null</c>).</param>
		/// <param name="price">The price text (or <c>null</c>).</param>
		public static void ReplaceCodes(UIText text, IContent content, Combatant combatant, string price)
		{
			text.ReplaceContent(content);
			text.Replace("<quantity>", content is IShortcut ? ((IShortcut)content).QuantityFormatted : "");
			text.Replace("<info>", content is IContentCombatantInfo && combatant != null ?
				((IContentCombatantInfo)content).GetInfo(combatant) : "");
			text.Replace("<price>", price != null ? price : "");
		}
	}

	/// <summary>
	/// The content layout of a button displaying a content (e.g. an item in a menu): its text and an optional info text.
	/// </summary>
	public class ORKButtonContentLayout : ButtonContentLayout<ORKContentLayout>
	{
		/// <summary>
		/// The kind of content layout.
		/// </summary>
		[EditorHelp("Layout Type", "Select the kind of content layout:\n" +
			"- Text: Only the text.\n" +
			"- Info: The text and an info text.", "")]
		public ORKContentLayoutType type = ORKContentLayoutType.Text;

		/// <summary>
		/// The main text of the button.
		/// </summary>
		[EditorFoldout("Text", "The main text of the button.", "")]
		[EditorEndFoldout]
		public ORKContentLayout mainText = new ORKContentLayout();

		/// <summary>
		/// The info text of the button.
		/// </summary>
		[EditorFoldout("Info", "The info text of the button.", "")]
		[EditorEndFoldout]
		[EditorCondition("type", ORKContentLayoutType.Info)]
		[EditorEndCondition]
		public ORKContentLayout infoText = new ORKContentLayout("<info>");

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ORKButtonContentLayout()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="info">The text code displayed by the info text (e.g. "info" for &lt;info&gt;).</param>
		/// <param name="type">The kind of content layout.</param>
		public ORKButtonContentLayout(string info, ORKContentLayoutType type)
		{
			this.type = type;
			this.infoText = new ORKContentLayout("<" + info + ">");
		}

		/// <summary>
		/// Uses the layout for a button content (e.g. a custom button), keeping its text.
		/// </summary>
		/// <param name="button">The button content.</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(UIButtonInputContent button)
		{
			if (this.useIcon && button.Content != null)
			{
				button.UseContentIcons(button.Content);
			}
			return button;
		}

		/// <summary>
		/// Gets the button content of a content.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns>The button content.</returns>
		public new virtual UIButtonInputContent GetContent(IContent content)
		{
			return this.GetContent(content, null, null, null);
		}

		/// <summary>
		/// Gets the button content of a content.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="combatant">The combatant the content is displayed for.</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(IContent content, Combatant combatant)
		{
			return this.GetContent(content, combatant, null, null);
		}

		/// <summary>
		/// Gets the button content of a content that can be dragged.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="combatant">The combatant the content is displayed for.</param>
		/// <param name="drag">The drag content (or <c>null</c>).</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(IContent content, Combatant combatant, object drag)
		{
			return this.GetContent(content, combatant, drag, null);
		}

		/// <summary>
		/// Gets the button content of a content with a price.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="combatant">The combatant the content is displayed for.</param>
		/// <param name="drag">The drag content (or <c>null</c>).</param>
		/// <param name="price">The price text (or <c>null</c>).</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(IContent content, Combatant combatant, object drag, string price)
		{
			UIButtonInputContent button = new UIButtonInputContent();
			this.UpdateContent(button, content, combatant, price);
			if (drag != null)
			{
				button.DragContent = drag;
				button.IsDragable = true;
			}
			return button;
		}

		/// <summary>
		/// Sets the texts, icon and tooltip of a button content to a content.
		/// </summary>
		/// <param name="button">The button content.</param>
		/// <param name="content">The content.</param>
		/// <param name="combatant">The combatant the content is displayed for.</param>
		/// <param name="price">The price text (or <c>null</c>).</param>
		public virtual void UpdateContent(UIButtonInputContent button, IContent content, Combatant combatant, string price)
		{
			button.Content = content;
			button.Tooltip = content;
			button.mainContent = this.mainText.GetText(content, combatant, price);
			button.additionalContent.Clear();
			if (ORKContentLayoutType.Info == this.type)
			{
				button.additionalContent.Add(this.infoText.GetText(content, combatant, price));
			}
			if (this.useIcon)
			{
				button.UseContentIcons(content);
			}
		}

		/// <summary>
		/// Checks if the layout displays reuse times (and must be updated while they change).
		/// </summary>
		/// <returns><c>true</c> if it does.</returns>
		public virtual bool ContainsReuseTime()
		{
			return this.mainText.ContainsReuseTime() ||
				(ORKContentLayoutType.Info == this.type && this.infoText.ContainsReuseTime());
		}
	}

	/// <summary>
	/// The content layout of a slot button (e.g. an equipment slot): the slot's and the slot content's texts.
	/// </summary>
	public class ORKSlotButtonContentLayout : ORKButtonContentLayout
	{
		/// <summary>
		/// The kind of slot content layout.
		/// </summary>
		[EditorHelp("Slot Layout Type", "Select the kind of slot content layout:\n" +
			"- Text: Only the slot content's text.\n" +
			"- Slot Text And Icon: The slot's text (and icon) is displayed with the slot content's text.", "")]
		public ORKSlotContentLayoutType slotType = ORKSlotContentLayoutType.Text;

		/// <summary>
		/// The text of the slot.
		/// </summary>
		[EditorFoldout("Slot Text", "The text of the slot.", "")]
		[EditorEndFoldout]
		[EditorCondition("slotType", ORKSlotContentLayoutType.SlotTextAndIcon)]
		[EditorEndCondition]
		public ORKContentLayout slotText = new ORKContentLayout("<name>");

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ORKSlotButtonContentLayout()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="slot">The text code displayed by the slot text (e.g. "title" for &lt;title&gt;).</param>
		/// <param name="slotType">The kind of slot content layout.</param>
		public ORKSlotButtonContentLayout(string slot, ORKSlotContentLayoutType slotType)
		{
			this.slotType = slotType;
			this.slotText = new ORKContentLayout("<" + slot + ">");
		}

		/// <summary>
		/// Gets the button content of a slot and its content.
		/// </summary>
		/// <param name="slot">The slot.</param>
		/// <param name="content">The content in the slot (or the content displayed for an empty slot).</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(IContent slot, IContent content)
		{
			return this.GetContent(slot, content, null, null);
		}

		/// <summary>
		/// Gets the button content of a slot and its content.
		/// </summary>
		/// <param name="slot">The slot.</param>
		/// <param name="content">The content in the slot.</param>
		/// <param name="combatant">The combatant the slot belongs to.</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(IContent slot, IContent content, Combatant combatant)
		{
			return this.GetContent(slot, content, combatant, null);
		}

		/// <summary>
		/// Gets the button content of a slot and its content that can be dragged.
		/// </summary>
		/// <param name="slot">The slot.</param>
		/// <param name="content">The content in the slot.</param>
		/// <param name="combatant">The combatant the slot belongs to.</param>
		/// <param name="drag">The drag content (or <c>null</c>).</param>
		/// <returns>The button content.</returns>
		public virtual UIButtonInputContent GetContent(IContent slot, IContent content, Combatant combatant, object drag)
		{
			UIButtonInputContent button = this.GetContent(content, combatant, drag, null);
			if (ORKSlotContentLayoutType.SlotTextAndIcon == this.slotType)
			{
				UIText text = this.slotText.GetText(slot, combatant, null);
				text.Replace("<title>", slot != null ? slot.GetName() : "");
				if (slot != null)
				{
					text.sprite = slot.GetIconSprite();
					text.texture = slot.GetIconTexture();
				}
				button.additionalContent.Insert(0, text);
			}
			return button;
		}
	}
}
