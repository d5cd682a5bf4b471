// Stand-in for the base framework (VeldaRia.Makinom): portraits (sprite or texture),
// portraits by portrait type and the settings that select them.
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A portrait.
	/// </summary>
	public interface IPortrait
	{
		Sprite Sprite { get; }

		Texture Texture { get; }

		/// <summary>
		/// Prepares the portrait before it is shown.
		/// </summary>
		void Init();

		/// <summary>
		/// Releases the portrait after it was shown.
		/// </summary>
		void Clear();
	}

	/// <summary>
	/// Content that has portraits by portrait type.
	/// </summary>
	public interface IPortraitContent
	{
		IPortrait GetPortrait(PortraitTypeAsset portraitType);
	}

	/// <summary>
	/// Selects the portrait that is shown.
	/// </summary>
	public interface IPortraitSelection
	{
		IPortrait GetPortrait();

		IPortrait GetPortrait(IDataCall call);

		IPortrait GetPortrait(IPortraitContent content);
	}

	/// <summary>
	/// A defined portrait.
	/// </summary>
	public class Portrait : BaseData, IPortrait, IPortraitSelection
	{
		[EditorHelp("Sprite", "The sprite used as portrait.", "")]
		public Sprite sprite;

		[EditorHelp("Texture", "The texture used as portrait.", "")]
		public Texture texture;

		public Portrait()
		{
		}

		public virtual Sprite Sprite
		{
			get { return this.sprite; }
		}

		public virtual Texture Texture
		{
			get { return this.texture; }
		}

		public virtual void Init()
		{
		}

		public virtual void Clear()
		{
		}

		public virtual IPortrait GetPortrait()
		{
			return this;
		}

		public virtual IPortrait GetPortrait(IDataCall call)
		{
			return this;
		}

		public virtual IPortrait GetPortrait(IPortraitContent content)
		{
			return this;
		}
	}

	/// <summary>
	/// A portrait for a portrait type.
	/// </summary>
	public class PortraitWithType : BaseData
	{
		[EditorHelp("Portrait Type", "Select the portrait type.", "")]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

		public Portrait portrait = new Portrait();

		public PortraitWithType()
		{
		}

		/// <summary>
		/// The first portrait of the portrait type, or null.
		/// </summary>
		public static IPortrait GetPortrait(PortraitTypeAsset portraitType, PortraitWithType[] portrait)
		{
			if(portrait != null)
			{
				for(int i = 0; i < portrait.Length; i++)
				{
					if(portrait[i] != null && portrait[i].portraitType.Is(portraitType))
					{
						return portrait[i].portrait;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Shows the portrait of a portrait type of a content.
	/// </summary>
	public class PortraitSelection : BaseData, IPortraitSelection
	{
		[EditorHelp("Portrait Type", "Select the portrait type that will be displayed.", "")]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

		public PortraitSelection()
		{
		}

		public virtual IPortrait GetPortrait()
		{
			return null;
		}

		/// <summary>
		/// The portrait of the call's user, if it has portraits.
		/// </summary>
		public virtual IPortrait GetPortrait(IDataCall call)
		{
			return call != null ? this.GetPortrait(call.User as IPortraitContent) : null;
		}

		public virtual IPortrait GetPortrait(IPortraitContent content)
		{
			return content != null ? content.GetPortrait(this.portraitType.StoredAsset) : null;
		}
	}
}
