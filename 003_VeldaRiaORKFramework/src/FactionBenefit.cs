using System;
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset for faction benefits.
	/// </summary>
	public class FactionBenefitAsset : MakinomGenericAsset<FactionBenefit>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Faction Benefit";
			}
		}
	}
}


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Faction benefit.
	/// </summary>
	[TextCode(typeof(FactionBenefitAsset), "Faction Benefit", "<factionbenefit.",
		new string[] { "<factionbenefit.name=", "<factionbenefit.shortname=", 
		"<factionbenefit.description=", "<factionbenefit.icon=", 
		"<factionbenefit.custom guid=\"" },
		new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" }),
		EditorLanguageExport("FactionBenefit")]
	public class FactionBenefit : BaseLanguageData
	{
		#region public members
		/// <summary>
		/// The minimum value, this benefit is valid.
		/// </summary>
		[EditorHelp("Minimum Sympathy", "The minimum sympathy this benefit is valid.")]
		[EditorFoldout("Benefit Settings", "Set the sympathy range and benefits.\nA benefit will be used if a factions sympathy for the player is within the minimum and maximum range of the benefit.")]
		[EditorTitleLabel("Sympathy Range")]
		public float min = -1000.0f;
		/// <summary>
		/// The maximum value, this benefit is valid.
		/// </summary>
		[EditorHelp("Maximum Sympathy", "The maximum sympathy this benefit is valid.")]
		public float max = 1000.0f;
		/// <summary>
		/// The buy modifier.
		/// </summary>
		[EditorHelp("Buy Price Modifier", "The price items can be bought at shops of the faction will be multiplied by this number.")]
		[EditorSeparator()]
		[EditorTitleLabel("Shop Price Modifiers")]
		public float buyMod = 1.0f;
		/// <summary>
		/// The sell modifier.
		/// </summary>
		[EditorHelp("Sell Price Modifier", "The price items can be sold at shops of the faction will be multiplied by this number.")]
		[EditorEndFoldout()]
		public float sellMod = 1.0f;
		#endregion
		
		#region public constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.FactionBenefit"/> class.
		/// </summary>
		public FactionBenefit()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.FactionBenefit"/> class.
		/// </summary>
		/// <param name="n">The name of the benefit.</param>
		public FactionBenefit(string n) : base(n)
		{
		}
		#endregion
		
		#region public methods
		/// <summary>
		/// Returns if the sympathy value is in the range of this benefit.
		/// </summary>
		/// <returns><c>true</c>, if the sympathy value is in the range, <c>false</c> otherwise.</returns>
		/// <param name="value">The sympathy value.</param>
		public bool InSympathyRange(float value)
		{
			// Both bounds are inclusive. With the defaults of -1000 and 1000, a sympathy of
			// exactly 1000 is in range. Two benefits sharing a bound, such as 0..500 and
			// 500..1000, both match 500. If min is greater than max, no value matches, and a NaN
			// value never matches.
			return (value >= this.min && value <= this.max);
		}
		#endregion
	}
}
