using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A faction: groups of combatants belong to a faction, factions are allied or enemies by their sympathy.
	/// </summary>
	[EditorLanguageExport("Faction")]
	public class FactionSetting : BaseLanguageData
	{
		/// <summary>
		/// The benefits of the faction (depending on the sympathy).
		/// </summary>
		[EditorArray("Add Benefit", "Adds a faction benefit.", "",
			"Remove", "Removes the faction benefit.", "", isCopy = true, isMove = true)]
		[EditorFoldout("Faction Settings", "The benefits, texts and sympathy changes of the faction.", "")]
		public AssetSelection<FactionBenefitAsset>[] benefits = new AssetSelection<FactionBenefitAsset>[0];

		/// <summary>
		/// The faction texts ('&lt;factiontext0&gt;', '&lt;factiontext1&gt;', ...).
		/// </summary>
		[EditorArray("Add Faction Text", "Adds a faction text.", "",
			"Remove", "Removes the faction text.", "", isCopy = true, isMove = true)]
		public FactionText[] factionText = new FactionText[0];

		/// <summary>
		/// The sympathy change when a member is killed by another faction.
		/// </summary>
		[EditorHelp("Kill Sympathy Change", "The sympathy to the killer's faction changes by this value when a member is killed.", "")]
		public float changeKill = -10;

		/// <summary>
		/// The sympathy change when an item is stolen from a member.
		/// </summary>
		[EditorHelp("Item Sympathy Change", "The sympathy to the thief's faction changes by this value when an item is stolen.", "")]
		public float changeItem = -1;

		/// <summary>
		/// The sympathy change when currency is stolen from a member.
		/// </summary>
		[EditorHelp("Currency Sympathy Change", "The sympathy to the thief's faction changes by this value when currency is stolen.", "")]
		[EditorEndFoldout]
		public float changeCurrency = -1;

		/// <summary>
		/// Sets the layer of the members' game objects.
		/// </summary>
		[EditorHelp("Set Layer", "The game objects of the faction's combatants are set to a layer.", "")]
		[EditorFoldout("Layer Settings", "The layer of the faction's combatants.", "")]
		public bool setLayer = false;

		/// <summary>
		/// The layer.
		/// </summary>
		[EditorHelp("Layer", "The layer the game objects are set to.", "")]
		[EditorCondition("setLayer", true)]
		public int layer = 0;

		/// <summary>
		/// The child objects are set to the layer too.
		/// </summary>
		[EditorHelp("Set Child Objects", "The child objects of the game objects are set to the layer too.", "")]
		[EditorEndCondition]
		[EditorEndFoldout]
		public bool layerSetChilObjects = false;

		/// <summary>
		/// Creates a new faction.
		/// </summary>
		public FactionSetting()
		{
		}

		/// <summary>
		/// Creates a new faction.
		/// </summary>
		/// <param name="name">The name.</param>
		public FactionSetting(string name) : base(name)
		{
		}

		/// <summary>
		/// Gets the faction of a selection, or null.
		/// </summary>
		/// <param name="selection">The faction selection.</param>
		public static FactionSetting Get(AssetSelection<FactionAsset> selection)
		{
			return selection != null && selection.StoredAsset != null ? selection.StoredAsset.Settings : null;
		}

		/// <summary>
		/// Replaces the faction texts ('&lt;factiontext0&gt;', ...) in the content.
		/// </summary>
		/// <param name="content">The content.</param>
		public virtual void ReplaceFactionTexts(UIContent content)
		{
			for (int i = 0; i < this.factionText.Length; i++)
			{
				content.Replace("<factiontext" + i + ">", this.factionText[i].text.Current.text);
			}
			FactionSetting.ReplaceFactionTextsEmpty(content);
		}

		/// <summary>
		/// Replaces the faction texts ('&lt;factiontext0&gt;', ...) in the text.
		/// </summary>
		/// <param name="text">The text.</param>
		public virtual void ReplaceFactionTexts(UIText text)
		{
			for (int i = 0; i < this.factionText.Length; i++)
			{
				text.Replace("<factiontext" + i + ">", this.factionText[i].text.Current.text);
			}
			FactionSetting.ReplaceFactionTextsEmpty(text);
		}

		/// <summary>
		/// Removes the faction texts no faction replaced from the content.
		/// </summary>
		/// <param name="content">The content.</param>
		public static void ReplaceFactionTextsEmpty(UIContent content)
		{
			int count = MaxFactionTexts();
			for (int i = 0; i < count; i++)
			{
				content.Replace("<factiontext" + i + ">", "");
			}
		}

		/// <summary>
		/// Removes the faction texts no faction replaced from the text.
		/// </summary>
		/// <param name="text">The text.</param>
		public static void ReplaceFactionTextsEmpty(UIText text)
		{
			int count = MaxFactionTexts();
			for (int i = 0; i < count; i++)
			{
				text.Replace("<factiontext" + i + ">", "");
			}
		}

		/// <summary>
		/// Gets the highest number of faction texts of all factions.
		/// </summary>
		protected static int MaxFactionTexts()
		{
			int count = 0;
			for (int i = 0; i < ORK.Factions.Count; i++)
			{
				FactionSetting faction = ORK.Factions.Get(i);
				if (faction != null && faction.factionText.Length > count)
				{
					count = faction.factionText.Length;
				}
			}
			return count;
		}
	}
}
