// Stand-in for the base framework (VeldaRia.Makinom): the editor attributes that describe settings fields.
// They draw nothing here; each keeps the arguments it was given.
using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Name, help text and info of a settings field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorHelpAttribute : Attribute
	{
		public string name;

		public string text;

		public string info;

		public EditorHelpAttribute(string name, string text, string info = "")
		{
			this.name = name;
			this.text = text;
			this.info = info;
		}
	}

	/// <summary>
	/// Separator line before a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorSeparatorAttribute : Attribute
	{
		public EditorSeparatorAttribute()
		{
		}
	}

	/// <summary>
	/// Shows the following fields only if the named fields have the given values.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorConditionAttribute : Attribute
	{
		public string[] fields;

		public object[] values;

		public EditorConditionAttribute(string field)
			: this(new string[] { field }, new object[] { true })
		{
		}

		public EditorConditionAttribute(string field, object value)
			: this(new string[] { field }, new object[] { value })
		{
		}

		public EditorConditionAttribute(string field, string field2, object value, object value2)
			: this(new string[] { field, field2 }, new object[] { value, value2 })
		{
		}

		public EditorConditionAttribute(string[] fields, params object[] values)
		{
			this.fields = fields;
			this.values = values;
		}
	}

	/// <summary>
	/// Condition on a bool field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorConditionBoolAttribute : Attribute
	{
		public string field;

		public bool value;

		public EditorConditionBoolAttribute(string field, bool value)
		{
			this.field = field;
			this.value = value;
		}
	}

	/// <summary>
	/// Else branch of the last condition.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorElseConditionAttribute : Attribute
	{
		public EditorElseConditionAttribute()
		{
		}
	}

	/// <summary>
	/// Ends one or more conditions.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorEndConditionAttribute : Attribute
	{
		public int count;

		public EditorEndConditionAttribute(int count = 1)
		{
			this.count = count;
		}
	}

	/// <summary>
	/// Condition on a value of an asset selection field's asset.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorAssetSelectionConditionAttribute : Attribute
	{
		public string field;

		public object value;

		public bool isEqual;

		public EditorAssetSelectionConditionAttribute(string field, object value, bool isEqual = true)
		{
			this.field = field;
			this.value = value;
			this.isEqual = isEqual;
		}
	}

	/// <summary>
	/// Name and text of a setting's type, for type popups and lists.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorSettingInfoAttribute : Attribute
	{
		public string name;

		public string description;

		public string text;

		public string listName = "";

		public EditorSettingInfoAttribute(string name, string description = "", string text = "")
		{
			this.name = name;
			this.description = description;
			this.text = text;
		}
	}

	/// <summary>
	/// Creates a field's instance when it is null.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorAutoInitAttribute : Attribute
	{
		public int arraySize;

		public EditorAutoInitAttribute(int arraySize = 0)
		{
			this.arraySize = arraySize;
		}
	}

	/// <summary>
	/// Opens a foldout (and optional sub foldouts, name/text/info triples).
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorFoldoutAttribute : Attribute
	{
		public string name;

		public string text;

		public string info;

		public string[] subFoldouts;

		public bool initialState = true;

		public EditorFoldoutAttribute(string name, string text, string info = "", params string[] subFoldouts)
		{
			this.name = name;
			this.text = text;
			this.info = info;
			this.subFoldouts = subFoldouts;
		}
	}

	/// <summary>
	/// Ends one or more foldouts.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorEndFoldoutAttribute : Attribute
	{
		public int count;

		public EditorEndFoldoutAttribute(int count = 1)
		{
			this.count = count;
		}
	}

	/// <summary>
	/// Title label before a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorTitleLabelAttribute : Attribute
	{
		public string title;

		public EditorTitleLabelAttribute(string title)
		{
			this.title = title;
		}
	}

	/// <summary>
	/// Label text before a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorLabelAttribute : Attribute
	{
		public string text;

		public EditorLabelAttribute(string text)
		{
			this.text = text;
		}
	}

	/// <summary>
	/// Array field with add/remove buttons and optional foldouts per entry.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorArrayAttribute : Attribute
	{
		public string addName;

		public string addText;

		public string addInfo;

		public string removeName;

		public string removeText;

		public string removeInfo;

		public int noRemoveCount = 0;

		public bool isCopy = false;

		public bool isMove = false;

		public bool isHorizontal = false;

		public bool foldout = false;

		public string[] foldoutText;

		public string removeCheckField = "";

		public string callbackRemove = "";

		public EditorArrayAttribute(string addName, string addText, string addInfo = "",
			string removeName = "", string removeText = "", string removeInfo = "")
		{
			this.addName = addName;
			this.addText = addText;
			this.addInfo = addInfo;
			this.removeName = removeName;
			this.removeText = removeText;
			this.removeInfo = removeInfo;
		}

		public EditorArrayAttribute(string addName, string addText, string addInfo,
			string removeName, string removeText, string removeInfo,
			int noRemoveCount, bool isCopy, bool isMove, bool isHorizontal,
			bool foldout, string foldoutName, string foldoutText, string foldoutInfo)
			: this(addName, addText, addInfo, removeName, removeText, removeInfo)
		{
			this.noRemoveCount = noRemoveCount;
			this.isCopy = isCopy;
			this.isMove = isMove;
			this.isHorizontal = isHorizontal;
			this.foldout = foldout;
			this.foldoutText = new string[] { foldoutName, foldoutText, foldoutInfo };
		}
	}

	/// <summary>
	/// Marks a data class whose texts are exported for localisation under the given name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorLanguageExportAttribute : Attribute
	{
		public string name;

		public EditorLanguageExportAttribute(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Indents a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorIndentAttribute : Attribute
	{
		public EditorIndentAttribute()
		{
		}
	}

	/// <summary>
	/// Limits a number field (minimum, maximum) or ties it to another field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorLimitAttribute : Attribute
	{
		public float min;

		public float max;

		public bool hasMax;

		public string field = "";

		public bool isMax;

		public float minimum;

		public EditorLimitAttribute(float min)
		{
			this.min = min;
		}

		public EditorLimitAttribute(float min, bool hasMax)
		{
			this.min = min;
			this.hasMax = hasMax;
		}

		public EditorLimitAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
			this.hasMax = true;
		}

		public EditorLimitAttribute(string field, bool isMax = false)
		{
			this.field = field;
			this.isMax = isMax;
		}
	}

	/// <summary>
	/// Width of a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorWidthAttribute : Attribute
	{
		public bool expand;

		public float width;

		public bool hideName;

		public EditorWidthAttribute()
		{
		}

		public EditorWidthAttribute(bool expand)
		{
			this.expand = expand;
		}

		public EditorWidthAttribute(float width)
		{
			this.width = width;
		}
	}

	/// <summary>
	/// Extra editor information of a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorInfoAttribute : Attribute
	{
		public string info = "";

		public bool allowSceneObjects;

		public bool isVariableField;

		public bool isTabPopup;

		public int tabPopupID;

		public string settingAutoSetup = "";

		public Type settingBaseType;

		public bool blockDataPlusButton;

		public bool isLayerField;

		public EditorInfoAttribute()
		{
		}

		public EditorInfoAttribute(string info)
		{
			this.info = info;
		}
	}

	/// <summary>
	/// Hides a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorHideAttribute : Attribute
	{
		public EditorHideAttribute()
		{
		}
	}

	/// <summary>
	/// Default value of a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorDefaultValueAttribute : Attribute
	{
		public object value;

		public EditorDefaultValueAttribute(object value)
		{
			this.value = value;
		}
	}

	/// <summary>
	/// Node name and folders of a schematic node.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class NodeInfoAttribute : Attribute
	{
		public string[] folders;

		public NodeInfoAttribute(params string[] folders)
		{
			this.folders = folders;
		}
	}

	/// <summary>
	/// Text codes a data type offers (asset type, name, code start, codes and their descriptions).
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class TextCodeAttribute : Attribute
	{
		public Type assetType;

		public string name;

		public string codeStart;

		public string[] codes;

		public string[] descriptions;

		public int[] customContentOption;

		public int[] subContentOption;

		public TextCodeAttribute(Type assetType, string name, string codeStart, string[] codes, string[] descriptions)
		{
			this.assetType = assetType;
			this.name = name;
			this.codeStart = codeStart;
			this.codes = codes;
			this.descriptions = descriptions;
		}
	}

	/// <summary>
	/// Text codes shown in the editor only.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class TextCodeEditorAttribute : TextCodeAttribute
	{
		public TextCodeEditorAttribute(Type assetType, string name, string codeStart, string[] codes, string[] descriptions)
			: base(assetType, name, codeStart, codes, descriptions)
		{
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// When an editor callback is called, relative to its field.
	/// </summary>
	public enum EditorCallbackType
	{
		Before,
		After,
		BeforeEnd
	}

	/// <summary>
	/// The kind of member a reflection field selects.
	/// </summary>
	public enum EditorReflectionFieldType
	{
		Component
	}

	/// <summary>
	/// Calls a method of the data when the field is drawn.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorCallbackAttribute : Attribute
	{
		public string callbackName;

		public EditorCallbackType type;

		public EditorCallbackAttribute(string callbackName, EditorCallbackType type = EditorCallbackType.Before)
		{
			this.callbackName = callbackName;
			this.type = type;
		}
	}

	/// <summary>
	/// A text field that selects a member (or component) of a type by name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class EditorReflectionFieldAttribute : Attribute
	{
		public EditorReflectionFieldType type;

		public Type baseType;

		public EditorReflectionFieldAttribute(EditorReflectionFieldType type, Type baseType)
		{
			this.type = type;
			this.baseType = baseType;
		}
	}
}
