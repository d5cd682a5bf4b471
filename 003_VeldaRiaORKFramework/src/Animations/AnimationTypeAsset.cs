using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Animations
{
	/// <summary>
	/// Animation type asset class.
	/// </summary>
	public class AnimationTypeAsset : MakinomGenericAsset<AnimationType>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Animations.AnimationTypeAsset"/> class.
		/// </summary>
		public AnimationTypeAsset()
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
				return "Animation Type";
			}
		}
	}

	/// <summary>
	/// An animation type (e.g. idle, walk, damage), played by a combatant's animations.
	/// </summary>
	public class AnimationType : BaseLanguageData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Animations.AnimationType"/> class.
		/// </summary>
		public AnimationType()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Animations.AnimationType"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public AnimationType(string name) : base(name)
		{
		}
	}
}
