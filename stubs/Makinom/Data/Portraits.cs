// Stand-in for the base framework (VeldaRia.Makinom): portraits (sprite, texture or UI system portrait),
// portraits by portrait type and the settings that select them.
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A portrait.
	/// </summary>
	public interface IPortrait
	{
		Sprite Sprite { get; }

		Texture Texture { get; }

		BaseUIPortraitSettings UISystemPortrait { get; }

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

		[EditorHelp("UI System Portrait", "The UI system's portrait settings.", "")]
		public BaseUIPortraitSettings uiSystemPortrait;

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

		public virtual BaseUIPortraitSettings UISystemPortrait
		{
			get { return this.uiSystemPortrait; }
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
	public class PortraitWithType : Portrait
	{
		[EditorHelp("Portrait Type", "Select the portrait type.", "")]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

		public PortraitWithType()
		{
		}

		/// <summary>
		/// The first portrait of the portrait type, or null.
		/// </summary>
		public static PortraitWithType GetPortrait(PortraitTypeAsset portraitType, PortraitWithType[] portrait)
		{
			if(portrait != null)
			{
				for(int i = 0; i < portrait.Length; i++)
				{
					if(portrait[i] != null && portrait[i].portraitType.Is(portraitType))
					{
						return portrait[i];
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
	/// <summary>
	/// The main portrait and additional portraits (by content ID) of a UI box.
	/// </summary>
	public class PortraitContent<T> : BaseData where T : IPortraitSelection, new()
	{
		/// <summary>
		/// An additional portrait shown in the content ID's place.
		/// </summary>
		public class Additional : BaseData
		{
			[EditorHelp("Content ID", "The content ID of the portrait's place.", "")]
			public string contentID = "";

			public T content = new T();

			public Additional()
			{
			}
		}

		public T mainPortrait = new T();

		public Additional[] additionalPortrait = new Additional[0];

		public PortraitContent()
		{
		}

		public virtual UIPortrait GetPortrait()
		{
			UIPortrait portrait = new UIPortrait(this.mainPortrait.GetPortrait());
			for(int i = 0; i < this.additionalPortrait.Length; i++)
			{
				portrait.AddAdditionalPortrait(this.additionalPortrait[i].contentID,
					this.additionalPortrait[i].content.GetPortrait());
			}
			return portrait;
		}

		public virtual UIPortrait GetPortrait(IDataCall call)
		{
			UIPortrait portrait = new UIPortrait(this.mainPortrait.GetPortrait(call));
			for(int i = 0; i < this.additionalPortrait.Length; i++)
			{
				portrait.AddAdditionalPortrait(this.additionalPortrait[i].contentID,
					this.additionalPortrait[i].content.GetPortrait(call));
			}
			return portrait;
		}

		public virtual UIPortrait GetPortrait(IPortraitContent content)
		{
			UIPortrait portrait = new UIPortrait(this.mainPortrait.GetPortrait(content));
			for(int i = 0; i < this.additionalPortrait.Length; i++)
			{
				portrait.AddAdditionalPortrait(this.additionalPortrait[i].contentID,
					this.additionalPortrait[i].content.GetPortrait(content));
			}
			return portrait;
		}
	}
}
