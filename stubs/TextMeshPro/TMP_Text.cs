// Stand-in for TextMeshPro: keeps the text and its settings, draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>Text alignment.</summary>
	public enum TextAlignmentOptions
	{
		TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
		Midline = 4610, Justified = 520
	}

	/// <summary>Font styles.</summary>
	[System.Flags]
	public enum FontStyles
	{
		Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64
	}

	/// <summary>A TextMeshPro font.</summary>
	public class TMP_FontAsset : ScriptableObject
	{
	}

	/// <summary>Facts about the shown text: its character count.</summary>
	public class TMP_TextInfo
	{
		public int characterCount;

		public int wordCount;

		public int lineCount;
	}

	/// <summary>Base of TextMeshPro texts: the text, colour (alpha) and size settings.</summary>
	public abstract class TMP_Text : MaskableGraphic
	{
		private string textValue = "";

		private TMP_TextInfo info = new TMP_TextInfo();

		/// <summary>The text; the text info counts its characters, words and lines (rich tags removed).</summary>
		public virtual string text
		{
			get { return this.textValue; }
			set
			{
				this.textValue = value ?? "";
				this.ForceMeshUpdate();
			}
		}

		public TMP_FontAsset font { get; set; }

		public float fontSize { get; set; } = 36;

		public FontStyles fontStyle { get; set; }

		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

		public bool richText { get; set; } = true;

		/// <summary>The colour's alpha.</summary>
		public float alpha
		{
			get { return this.color.a; }
			set
			{
				Color c = this.color;
				c.a = value;
				this.color = c;
			}
		}

		public void SetText(string sourceText)
		{
			this.text = sourceText;
		}

		public void SetText(string sourceText, float arg0)
		{
			this.text = string.Format(sourceText.Replace("{0}", "{0:0.##}"), arg0);
		}

		/// <summary>Counts the characters, words and lines of the text without rich tags.</summary>
		public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
		{
			string plain = this.richText ? System.Text.RegularExpressions.Regex.Replace(this.textValue, "<[^>]*>", "") : this.textValue;
			this.info.characterCount = plain.Length;
			this.info.wordCount = plain.Split(new char[] { ' ', '\n', '\t' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
			this.info.lineCount = plain.Length == 0 ? 0 : plain.Split('\n').Length;
		}
	}

	/// <summary>TextMeshPro text on a UI canvas.</summary>
	public class TextMeshProUGUI : TMP_Text
	{
	}

	/// <summary>TextMeshPro text in the world.</summary>
	public class TextMeshPro : TMP_Text
	{
	}
}
