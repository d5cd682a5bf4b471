// Stand-in for the base framework (VeldaRia.Makinom): the text (XML) form of a data object, to save
// data in files or player prefs and load it again; typed getters with default values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Finds assets by name when data with asset references is loaded from text.
	/// </summary>
	public class AssetLookUp
	{
		protected Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

		public AssetLookUp()
		{
		}

		/// <summary>
		/// Adds an asset under its name.
		/// </summary>
		public virtual void Add(UnityEngine.Object asset)
		{
			if(asset != null)
			{
				this.assets[asset.name] = asset;
			}
		}

		/// <summary>
		/// The asset of a name, or null.
		/// </summary>
		public virtual UnityEngine.Object Get(string name)
		{
			UnityEngine.Object asset;
			return name != null && this.assets.TryGetValue(name, out asset) ? asset : null;
		}
	}

	public partial class DataObject
	{
		/// <summary>
		/// The string of a key, or the default value.
		/// </summary>
		public string GetString(string key, string defaultValue = "")
		{
			string value = defaultValue;
			this.Get(key, ref value);
			return value;
		}

		/// <summary>
		/// The int of a key, or the default value.
		/// </summary>
		public int GetInt(string key, int defaultValue = 0)
		{
			int value = defaultValue;
			this.Get(key, ref value);
			return value;
		}

		/// <summary>
		/// The float of a key, or the default value.
		/// </summary>
		public float GetFloat(string key, float defaultValue = 0)
		{
			float value = defaultValue;
			this.Get(key, ref value);
			return value;
		}

		/// <summary>
		/// The bool of a key, or the default value.
		/// </summary>
		public bool GetBool(string key, bool defaultValue = false)
		{
			bool value = defaultValue;
			this.Get(key, ref value);
			return value;
		}

		/// <summary>
		/// Stores each entry of the dictionary under its key (the counterpart of GetData).
		/// </summary>
		public void SetData<T>(Dictionary<string, T> values, Type type)
		{
			if(values != null)
			{
				foreach(KeyValuePair<string, T> pair in values)
				{
					if(pair.Value == null || type.IsInstanceOfType(pair.Value))
					{
						this.data[pair.Key] = pair.Value;
					}
				}
			}
		}


		/*
		============================================================================
		XML
		============================================================================
		*/
		/// <summary>
		/// The data as XML text with the given root element name.
		/// Values of other types than the stored ones (numbers, bool, string, enums, vectors, colors,
		/// arrays, data objects and asset names) are left out.
		/// </summary>
		public string ToXML(string rootName)
		{
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using(XmlWriter writer = XmlWriter.Create(builder, settings))
			{
				writer.WriteStartElement(string.IsNullOrEmpty(rootName) ? "data" : rootName);
				this.WriteXML(writer);
				writer.WriteEndElement();
			}
			return builder.ToString();
		}

		protected void WriteXML(XmlWriter writer)
		{
			foreach(KeyValuePair<string, object> pair in this.data)
			{
				if(pair.Value == null)
				{
					continue;
				}
				string type = DataObject.GetXMLType(pair.Value);
				if(type == null)
				{
					continue;
				}
				writer.WriteStartElement("e");
				writer.WriteAttributeString("k", pair.Key);
				writer.WriteAttributeString("t", type);
				if(pair.Value is DataObject)
				{
					((DataObject)pair.Value).WriteXML(writer);
				}
				else if(pair.Value is DataObject[])
				{
					DataObject[] list = (DataObject[])pair.Value;
					for(int i = 0; i < list.Length; i++)
					{
						writer.WriteStartElement("d");
						if(list[i] == null)
						{
							writer.WriteAttributeString("null", "1");
						}
						else
						{
							list[i].WriteXML(writer);
						}
						writer.WriteEndElement();
					}
				}
				else if(pair.Value is Array)
				{
					Array array = (Array)pair.Value;
					for(int i = 0; i < array.Length; i++)
					{
						writer.WriteElementString("v", DataObject.ToText(array.GetValue(i)));
					}
				}
				else
				{
					writer.WriteString(DataObject.ToText(pair.Value));
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Loads data from XML text (as written by ToXML); asset names are found with the look up.
		/// </summary>
		public static DataObject FromXML(string xml, AssetLookUp lookUp)
		{
			DataObject data = new DataObject();
			if(!string.IsNullOrEmpty(xml))
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(xml);
				data.ReadXML(document.DocumentElement, lookUp);
			}
			return data;
		}

		protected void ReadXML(XmlElement element, AssetLookUp lookUp)
		{
			foreach(XmlNode node in element.ChildNodes)
			{
				XmlElement entry = node as XmlElement;
				if(entry == null || entry.Name != "e")
				{
					continue;
				}
				string key = entry.GetAttribute("k");
				string type = entry.GetAttribute("t");
				if(type == "data")
				{
					DataObject sub = new DataObject();
					sub.ReadXML(entry, lookUp);
					this.data[key] = sub;
				}
				else if(type == "data[]")
				{
					List<DataObject> list = new List<DataObject>();
					foreach(XmlNode child in entry.ChildNodes)
					{
						XmlElement sub = child as XmlElement;
						if(sub != null && sub.Name == "d")
						{
							if(sub.GetAttribute("null") == "1")
							{
								list.Add(null);
							}
							else
							{
								DataObject subData = new DataObject();
								subData.ReadXML(sub, lookUp);
								list.Add(subData);
							}
						}
					}
					this.data[key] = list.ToArray();
				}
				else if(type.EndsWith("[]"))
				{
					string elementType = type.Substring(0, type.Length - 2);
					List<object> values = new List<object>();
					foreach(XmlNode child in entry.ChildNodes)
					{
						if(child is XmlElement && child.Name == "v")
						{
							values.Add(DataObject.FromText(elementType, child.InnerText, lookUp));
						}
					}
					Type arrayType = DataObject.GetElementType(elementType);
					Array array = Array.CreateInstance(arrayType, values.Count);
					for(int i = 0; i < values.Count; i++)
					{
						array.SetValue(values[i], i);
					}
					this.data[key] = array;
				}
				else
				{
					object value = DataObject.FromText(type, entry.InnerText, lookUp);
					if(value != null)
					{
						this.data[key] = value;
					}
				}
			}
		}

		protected static string GetXMLType(object value)
		{
			if(value is DataObject)
			{
				return "data";
			}
			else if(value is DataObject[])
			{
				return "data[]";
			}
			else if(value is Array)
			{
				string elementType = DataObject.GetXMLElementType(value.GetType().GetElementType());
				return elementType != null ? elementType + "[]" : null;
			}
			return DataObject.GetXMLElementType(value.GetType());
		}

		protected static string GetXMLElementType(Type type)
		{
			if(type == typeof(bool)) return "bool";
			if(type == typeof(int)) return "int";
			if(type == typeof(long)) return "long";
			if(type == typeof(float)) return "float";
			if(type == typeof(double)) return "double";
			if(type == typeof(string) || type.IsEnum) return "string";
			if(type == typeof(Vector2)) return "vector2";
			if(type == typeof(Vector3)) return "vector3";
			if(type == typeof(Color)) return "color";
			if(typeof(UnityEngine.Object).IsAssignableFrom(type)) return "asset";
			return null;
		}

		protected static Type GetElementType(string type)
		{
			switch(type)
			{
				case "bool": return typeof(bool);
				case "int": return typeof(int);
				case "long": return typeof(long);
				case "float": return typeof(float);
				case "double": return typeof(double);
				case "vector2": return typeof(Vector2);
				case "vector3": return typeof(Vector3);
				case "color": return typeof(Color);
				case "asset": return typeof(UnityEngine.Object);
			}
			return typeof(string);
		}

		protected static string ToText(object value)
		{
			if(value == null)
			{
				return "";
			}
			else if(value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			else if(value is float)
			{
				return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if(value is double)
			{
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if(value is Vector2)
			{
				Vector2 v = (Vector2)value;
				return DataObject.ToText(v.x) + ";" + DataObject.ToText(v.y);
			}
			else if(value is Vector3)
			{
				Vector3 v = (Vector3)value;
				return DataObject.ToText(v.x) + ";" + DataObject.ToText(v.y) + ";" + DataObject.ToText(v.z);
			}
			else if(value is Color)
			{
				Color c = (Color)value;
				return DataObject.ToText(c.r) + ";" + DataObject.ToText(c.g) + ";" + DataObject.ToText(c.b) + ";" + DataObject.ToText(c.a);
			}
			else if(value is UnityEngine.Object)
			{
				return ((UnityEngine.Object)value).name;
			}
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		protected static object FromText(string type, string text, AssetLookUp lookUp)
		{
			switch(type)
			{
				case "bool": return text == "true";
				case "int": return int.Parse(text, CultureInfo.InvariantCulture);
				case "long": return long.Parse(text, CultureInfo.InvariantCulture);
				case "float": return float.Parse(text, CultureInfo.InvariantCulture);
				case "double": return double.Parse(text, CultureInfo.InvariantCulture);
				case "vector2":
				{
					float[] f = DataObject.ParseFloats(text, 2);
					return new Vector2(f[0], f[1]);
				}
				case "vector3":
				{
					float[] f = DataObject.ParseFloats(text, 3);
					return new Vector3(f[0], f[1], f[2]);
				}
				case "color":
				{
					float[] f = DataObject.ParseFloats(text, 4);
					return new Color(f[0], f[1], f[2], f[3]);
				}
				case "asset": return lookUp != null ? lookUp.Get(text) : null;
			}
			return text;
		}

		protected static float[] ParseFloats(string text, int count)
		{
			float[] values = new float[count];
			string[] parts = text.Split(';');
			for(int i = 0; i < count && i < parts.Length; i++)
			{
				values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			}
			return values;
		}
	}
}
