// Stand-in for the base framework (VeldaRia.Makinom): settings data classes.
// BaseData stores its public fields in a DataObject and loads them back (by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Data that can be stored in and loaded from a data object.
	/// </summary>
	public interface IBaseData
	{
		/// <summary>
		/// Returns the data of this object.
		/// </summary>
		DataObject GetData();

		/// <summary>
		/// Loads the data into this object.
		/// </summary>
		void SetData(DataObject data);
	}

	/// <summary>
	/// Base of all settings classes. The public instance fields are the settings
	/// (serialized with their component: an instantiated copy gets its own).
	/// </summary>
	[Serializable]
	public abstract class BaseData : IBaseData
	{
		/// <summary>
		/// Key of the type name stored for fields that hold a derived type.
		/// </summary>
		public const string TypeKey = "_type";

		public BaseData()
		{
		}

		/// <summary>
		/// Returns the public fields of this object as a data object.
		/// </summary>
		public virtual DataObject GetData()
		{
			DataObject data = new DataObject();
			foreach(FieldInfo field in BaseData.GetDataFields(this.GetType()))
			{
				object value = field.GetValue(this);
				if(value != null)
				{
					data.SetObject(field.Name, BaseData.ToDataValue(value, field.FieldType));
				}
			}
			return data;
		}

		/// <summary>
		/// Loads the public fields of this object from a data object.
		/// </summary>
		public virtual void SetData(DataObject data)
		{
			if(data == null)
			{
				return;
			}
			foreach(FieldInfo field in BaseData.GetDataFields(this.GetType()))
			{
				object stored;
				if(data.TryGetObject(field.Name, out stored))
				{
					object current = field.GetValue(this);
					object value;
					if(BaseData.FromDataValue(stored, field.FieldType, current, out value))
					{
						field.SetValue(this, value);
					}
				}
			}
		}

		/// <summary>
		/// Called by the editor when a field of this data is set up automatically.
		/// </summary>
		public virtual void EditorAutoSetup(string fieldName)
		{
		}

		/// <summary>
		/// Fields stored by GetData/SetData: public, instance, not readonly.
		/// </summary>
		public static List<FieldInfo> GetDataFields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			foreach(FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if(!field.IsInitOnly && !field.IsLiteral &&
					!field.IsDefined(typeof(NonSerializedAttribute), true))
				{
					list.Add(field);
				}
			}
			return list;
		}

		/// <summary>
		/// Turns a field value into the form kept in a data object:
		/// data classes become data objects, arrays of them become data object arrays.
		/// </summary>
		public static object ToDataValue(object value, Type fieldType)
		{
			if(value is IBaseData)
			{
				DataObject sub = ((IBaseData)value).GetData();
				if(value.GetType() != fieldType)
				{
					sub.Set(BaseData.TypeKey, value.GetType().AssemblyQualifiedName);
				}
				return sub;
			}
			else if(value is Array && typeof(IBaseData).IsAssignableFrom(value.GetType().GetElementType()))
			{
				Array array = (Array)value;
				Type elementType = value.GetType().GetElementType();
				DataObject[] list = new DataObject[array.Length];
				for(int i = 0; i < array.Length; i++)
				{
					object entry = array.GetValue(i);
					list[i] = entry != null ? (DataObject)BaseData.ToDataValue(entry, elementType) : null;
				}
				return list;
			}
			else if(value is IList && value.GetType().IsGenericType &&
				typeof(IBaseData).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				IList list = (IList)value;
				Type elementType = value.GetType().GetGenericArguments()[0];
				DataObject[] result = new DataObject[list.Count];
				for(int i = 0; i < list.Count; i++)
				{
					result[i] = list[i] != null ? (DataObject)BaseData.ToDataValue(list[i], elementType) : null;
				}
				return result;
			}
			else if(value is Array)
			{
				return ((Array)value).Clone();
			}
			else if(value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)value;
				Array array = Array.CreateInstance(value.GetType().GetGenericArguments()[0], list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			return value;
		}

		/// <summary>
		/// Turns a value kept in a data object back into a field value of the given type.
		/// Data classes are loaded into the current instance when there is one.
		/// </summary>
		public static bool FromDataValue(object stored, Type fieldType, object current, out object value)
		{
			value = null;
			if(stored == null)
			{
				return false;
			}
			if(stored is DataObject && typeof(IBaseData).IsAssignableFrom(fieldType))
			{
				DataObject sub = (DataObject)stored;
				IBaseData instance = BaseData.CreateInstance(sub, fieldType, current);
				if(instance == null)
				{
					return false;
				}
				instance.SetData(sub);
				value = instance;
				return true;
			}
			else if(stored is DataObject[] && fieldType.IsArray &&
				typeof(IBaseData).IsAssignableFrom(fieldType.GetElementType()))
			{
				DataObject[] list = (DataObject[])stored;
				Type elementType = fieldType.GetElementType();
				Array currentArray = current as Array;
				Array array = Array.CreateInstance(elementType, list.Length);
				for(int i = 0; i < list.Length; i++)
				{
					if(list[i] != null)
					{
						object entryCurrent = currentArray != null && i < currentArray.Length ? currentArray.GetValue(i) : null;
						IBaseData instance = BaseData.CreateInstance(list[i], elementType, entryCurrent);
						if(instance != null)
						{
							instance.SetData(list[i]);
							array.SetValue(instance, i);
						}
					}
				}
				value = array;
				return true;
			}
			else if(stored is DataObject[] && fieldType.IsGenericType &&
				typeof(IList).IsAssignableFrom(fieldType) &&
				typeof(IBaseData).IsAssignableFrom(fieldType.GetGenericArguments()[0]))
			{
				DataObject[] list = (DataObject[])stored;
				Type elementType = fieldType.GetGenericArguments()[0];
				IList result = (IList)Activator.CreateInstance(fieldType);
				for(int i = 0; i < list.Length; i++)
				{
					result.Add(list[i] != null ? BaseData.CreateInstance(list[i], elementType, null) : null);
					if(result[i] != null)
					{
						((IBaseData)result[i]).SetData(list[i]);
					}
				}
				value = result;
				return true;
			}
			else if(stored is Array && fieldType.IsGenericType && typeof(IList).IsAssignableFrom(fieldType) &&
				fieldType.GetConstructor(Type.EmptyTypes) != null)
			{
				object array;
				if(!DataObject.Convert(stored, fieldType.GetGenericArguments()[0].MakeArrayType(), out array))
				{
					return false;
				}
				IList result = (IList)Activator.CreateInstance(fieldType);
				foreach(object entry in (Array)array)
				{
					result.Add(entry);
				}
				value = result;
				return true;
			}
			return DataObject.Convert(stored, fieldType, out value);
		}

		/// <summary>
		/// The instance a data object is loaded into: the current one if its type fits,
		/// else a new one of the stored type or the field type.
		/// </summary>
		private static IBaseData CreateInstance(DataObject data, Type fieldType, object current)
		{
			Type type = fieldType;
			string typeName = "";
			if(data.Get(BaseData.TypeKey, ref typeName) && typeName != "")
			{
				Type storedType = Type.GetType(typeName);
				if(storedType != null && fieldType.IsAssignableFrom(storedType))
				{
					type = storedType;
				}
			}
			if(current != null && current.GetType() == type)
			{
				return (IBaseData)current;
			}
			if(type.IsAbstract || type.IsInterface || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return current as IBaseData;
			}
			return (IBaseData)Activator.CreateInstance(type);
		}
	}
}
