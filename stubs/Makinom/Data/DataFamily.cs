// Stand-in for the base framework (VeldaRia.Makinom): the settings data families: type settings,
// indexed data (ID, GUID, editor name), language data (content per language), sub types and typed data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Base of selectable setting types (a settings field holds one of its derived classes).
	/// </summary>
	public abstract class BaseTypeData : BaseData
	{
		public BaseTypeData()
		{
		}

		/// <summary>
		/// The type's name used to store and find it (generic types with their definition name).
		/// </summary>
		public virtual string GetGenericTypeName()
		{
			Type type = this.GetType();
			return type.IsGenericType ? type.GetGenericTypeDefinition().FullName : type.FullName;
		}

		/// <summary>
		/// True if the type name is this setting's type name.
		/// </summary>
		public virtual bool IsType(string type)
		{
			return this.GetGenericTypeName() == type;
		}
	}

	/// <summary>
	/// Data of a data list: its index (ID), GUID and editor name.
	/// </summary>
	public abstract class BaseIndexData : BaseData
	{
		[EditorHide]
		public string guid = "";

		protected int id = -1;

		protected string editorName = "";

		public BaseIndexData()
		{
		}

		public BaseIndexData(string name)
		{
			this.editorName = name;
		}

		/// <summary>
		/// The index of the data in its list.
		/// </summary>
		public virtual int ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		/// <summary>
		/// The unique ID of the data (created when it is first read).
		/// </summary>
		public virtual string GUID
		{
			get
			{
				if(string.IsNullOrEmpty(this.guid))
				{
					this.guid = Guid.NewGuid().ToString();
				}
				return this.guid;
			}
			set { this.guid = value; }
		}

		/// <summary>
		/// The name shown in the editor's list.
		/// </summary>
		public virtual string EditorName
		{
			get { return this.editorName; }
			set { this.editorName = value; }
		}

		/// <summary>
		/// The name of the kind of data (e.g. "Ability").
		/// </summary>
		public virtual string DataName
		{
			get { return this.GetType().Name; }
		}

		public override string ToString()
		{
			return this.EditorName;
		}
	}

	/// <summary>
	/// Indexed data with name, description, icon and custom content in each language.
	/// </summary>
	public abstract class BaseLanguageData : BaseIndexData, IContent
	{
		public LanguageData<ContentInformation> languageContent = new LanguageData<ContentInformation>();

		public CustomContentInformation[] customContent = new CustomContentInformation[0];

		public BaseLanguageData()
		{
		}

		public BaseLanguageData(string name) : base(name)
		{
			this.languageContent = new LanguageData<ContentInformation>(new ContentInformation(name));
		}

		/// <summary>
		/// The editor name is the name of the first language.
		/// </summary>
		public override string EditorName
		{
			get { return this.languageContent.Current.name; }
			set { this.languageContent.Current.name = new TextContent(value); }
		}

		public virtual string GetName()
		{
			return this.languageContent.Current.name;
		}

		public virtual string GetShortName()
		{
			return this.languageContent.Current.ShortName;
		}

		public virtual string GetDescription()
		{
			return this.languageContent.Current.description;
		}

		public virtual Sprite GetIconSprite()
		{
			return this.languageContent.Current.icon.image.sprite;
		}

		public virtual Texture GetIconTexture()
		{
			return this.languageContent.Current.icon.image.texture;
		}

		public virtual string GetIconTextCode()
		{
			return this.languageContent.Current.icon.textCode;
		}

		public virtual string GetCustomContent(string contentKey)
		{
			return CustomContentInformation.Get(contentKey, this.customContent);
		}
	}

	/// <summary>
	/// Language data that is a type with an optional parent type (e.g. item types).
	/// </summary>
	public abstract class BaseSubTypeData<T, V> : BaseLanguageData
		where T : MakinomGenericAsset<V>
		where V : BaseSubTypeData<T, V>, new()
	{
		[EditorHelp("Hidden", "This type is hidden, e.g. not listed in menus.", "")]
		public bool hidden = false;

		[EditorHelp("Is Sub Type", "This type is a sub type of a parent type.", "")]
		public bool isSubType = false;

		[EditorHelp("Parent Type", "Select the parent type of this type.", "")]
		[EditorCondition("isSubType", true)]
		[EditorEndCondition]
		public AssetSelection<T> parentType = new AssetSelection<T>();

		public BaseSubTypeData()
		{
		}

		public BaseSubTypeData(string name) : base(name)
		{
		}

		/// <summary>
		/// The parent type's settings, or null if this type isn't a sub type.
		/// </summary>
		public virtual V ParentType
		{
			get
			{
				return this.isSubType && this.parentType.StoredAsset != null ?
					this.parentType.StoredAsset.Settings : null;
			}
		}

		/// <summary>
		/// True if other types use this type as parent.
		/// </summary>
		public abstract bool HasSubTypes();

		/// <summary>
		/// True if the type is a parent (or a parent's parent...) of this type.
		/// </summary>
		public virtual bool IsSubTypeOf(V type)
		{
			if(type == null)
			{
				return false;
			}
			V parent = this.ParentType;
			int depth = 0;
			while(parent != null && depth < 100)
			{
				if(object.ReferenceEquals(parent, type))
				{
					return true;
				}
				parent = parent.ParentType;
				depth++;
			}
			return false;
		}

		/// <summary>
		/// The types from the root parent type down to this type.
		/// </summary>
		public virtual List<V> GetTypePath()
		{
			List<V> path = new List<V>();
			V type = (V)this;
			while(type != null && !path.Contains(type))
			{
				path.Insert(0, type);
				type = type.ParentType;
			}
			return path;
		}

		/// <summary>
		/// Adds the type shown for this type below the parent type to the list (if it isn't in it):
		/// this type if the parent type is its parent, else the type below the parent type on this
		/// type's path. Without a parent type, the root type of the path is added.
		/// Nothing is added if this type isn't below the parent type.
		/// </summary>
		public virtual void AddTypeToList(V parentType, ref List<V> list)
		{
			List<V> path = this.GetTypePath();
			V add = null;
			if(parentType == null)
			{
				add = path[0];
			}
			else
			{
				int index = path.IndexOf(parentType);
				if(index >= 0 && index + 1 < path.Count)
				{
					add = path[index + 1];
				}
			}
			if(add != null)
			{
				if(list == null)
				{
					list = new List<V>();
				}
				if(!list.Contains(add))
				{
					list.Add(add);
				}
			}
		}

		/// <summary>
		/// True if this type is the type or one of its sub types (checkParent also checks the parents).
		/// </summary>
		public virtual bool IsType(V type, bool checkParent)
		{
			if(type == null)
			{
				return false;
			}
			if(object.ReferenceEquals(this, type))
			{
				return true;
			}
			if(checkParent)
			{
				V parent = this.ParentType;
				int depth = 0;
				while(parent != null && depth < 100)
				{
					if(object.ReferenceEquals(parent, type))
					{
						return true;
					}
					parent = parent.ParentType;
					depth++;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Language data that belongs to a type (e.g. a quest task belongs to a quest).
	/// </summary>
	public abstract class BaseLanguageDataWithType<T, V> : BaseLanguageData
		where T : MakinomGenericAsset<V>
		where V : BaseIndexData, new()
	{
		public BaseLanguageDataWithType()
		{
		}

		public BaseLanguageDataWithType(string name) : base(name)
		{
		}

		/// <summary>
		/// The asset of the type.
		/// </summary>
		public abstract T TypeAsset
		{
			get;
		}

		/// <summary>
		/// The settings of the type, or null.
		/// </summary>
		public virtual V TypeData
		{
			get { return this.TypeAsset != null ? this.TypeAsset.Settings : null; }
		}

		/// <summary>
		/// True if the data has a type.
		/// </summary>
		public virtual bool HasType
		{
			get { return this.TypeAsset != null; }
		}

		/// <summary>
		/// The content of the type (name, description, icon...), or null.
		/// </summary>
		public virtual IContent GetTypeContent()
		{
			return this.TypeData as IContent;
		}
	}

	/// <summary>
	/// Language data that belongs to a sub type (e.g. an item belongs to an item type).
	/// </summary>
	public abstract class BaseLanguageDataWithSubType<T, V> : BaseLanguageDataWithType<T, V>
		where T : MakinomGenericAsset<V>
		where V : BaseSubTypeData<T, V>, new()
	{
		public BaseLanguageDataWithSubType()
		{
		}

		public BaseLanguageDataWithSubType(string name) : base(name)
		{
		}

		/// <summary>
		/// True if the data's type is the type (or, with checkParent, a sub type of it).
		/// </summary>
		public virtual bool IsType(V type, bool checkParent)
		{
			V own = this.TypeData;
			return own != null && own.IsType(type, checkParent);
		}

		/// <summary>
		/// Adds the data's type to the list.
		/// </summary>
		public virtual void GetType(List<V> addToList)
		{
			V own = this.TypeData;
			if(own != null && !addToList.Contains(own))
			{
				addToList.Add(own);
			}
		}
	}

	/// <summary>
	/// Indexed data that belongs to a type (e.g. a log text belongs to a log).
	/// </summary>
	public abstract class BaseIndexDataWithType<T, V> : BaseIndexData
		where T : MakinomGenericAsset<V>
		where V : BaseIndexData, new()
	{
		public BaseIndexDataWithType()
		{
		}

		public BaseIndexDataWithType(string name) : base(name)
		{
		}

		public abstract T TypeAsset
		{
			get;
		}

		public virtual V TypeData
		{
			get { return this.TypeAsset != null ? this.TypeAsset.Settings : null; }
		}
	}
}
