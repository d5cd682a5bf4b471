using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Animations
{
	/// <summary>
	/// Animation asset class.
	/// </summary>
	public class AnimationAsset : MakinomGenericAsset<AnimationSetting>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Animations.AnimationAsset"/> class.
		/// </summary>
		public AnimationAsset()
		{
		}

		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Animation";
			}
		}
	}

	/// <summary>
	/// Animation settings, collected from a combatant, its equipment and status effects
	/// and used by the combatant's animations.
	/// </summary>
	public class AnimationSetting : BaseIndexData
	{
		/// <summary>
		/// The name of the animation settings.
		/// </summary>
		[EditorHelp("Name", "The name of the animation settings.", "")]
		public string name = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Animations.AnimationSetting"/> class.
		/// </summary>
		public AnimationSetting() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Animations.AnimationSetting"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public AnimationSetting(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
	}
}
