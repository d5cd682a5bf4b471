// Stand-in for the base framework (VeldaRia.Makinom): the helpers for values, arrays, vectors,
// components and Unity calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where components are searched on a game object.
	/// </summary>
	public enum ComponentScope
	{
		Self, Single, All, AllInChildren, ObjectAndParents, SELF_AND_CHILDREN, InChildren, InParent
	}

	/// <summary>
	/// Where a single component is searched on a game object.
	/// </summary>
	public enum ComponentScopeSingle
	{
		Self, InObject, InChildren, InParent
	}

	/// <summary>
	/// Value helpers: limits, rounding, percents, checks and overflow-safe sums.
	/// </summary>
	public static class ValueHelper
	{
		/// <summary>
		/// The sum or average of values.
		/// </summary>
		public static int GetMultiValue(List<int> values, MultiFloatValueUse use)
		{
			return values.GetMultiValue(use);
		}

		/// <summary>
		/// The sum or average of values.
		/// </summary>
		public static float GetMultiValue(List<float> values, MultiFloatValueUse use)
		{
			return values.GetMultiValue(use);
		}

		/// <summary>
		/// Limits a value to a range, in place.
		/// </summary>
		public static void Limit(ref float value, float min, float max)
		{
			value = value < min ? min : (value > max ? max : value);
		}

		/// <summary>
		/// Limits a value to a range, in place (also called as an extension: index.Limit(0, count - 1)).
		/// </summary>
		public static void Limit(ref this int value, int min, int max)
		{
			value = value < min ? min : (value > max ? max : value);
		}

		/// <summary>
		/// Rounds a value.
		/// </summary>
		public static float GetRounded(float value, Rounding rounding)
		{
			return RoundingHelper.Round(value, rounding);
		}

		/// <summary>
		/// The sum of two values, kept at int.MaxValue/MinValue instead of overflowing.
		/// </summary>
		public static int AdditionOverflowSafe(int value, int add)
		{
			long sum = (long)value + add;
			return sum > int.MaxValue ? int.MaxValue : (sum < int.MinValue ? int.MinValue : (int)sum);
		}

		/// <summary>
		/// The position of a value between min and max as 0-1.
		/// </summary>
		public static float GetPercent(float value, float min, float max)
		{
			return max - min == 0 ? 0 : (value - min) / (max - min);
		}

		/// <summary>
		/// Checks a value against one or two values.
		/// </summary>
		public static bool CheckValue(float value, float check, float check2, ValueCheckType type)
		{
			return BaseValueCheck.Check(type, value, check, check2);
		}

		/// <summary>
		/// Checks a text against another text.
		/// </summary>
		public static bool CheckValue(string value, string check, StringValueCheck type)
		{
			value = value ?? "";
			check = check ?? "";
			if(StringValueCheck.NotEqual == type)
			{
				return value != check;
			}
			else if(StringValueCheck.Contains == type)
			{
				return value.Contains(check);
			}
			else if(StringValueCheck.NotContains == type)
			{
				return !value.Contains(check);
			}
			else if(StringValueCheck.StartsWith == type)
			{
				return value.StartsWith(check);
			}
			else if(StringValueCheck.EndsWith == type)
			{
				return value.EndsWith(check);
			}
			return value == check;
		}

		/// <summary>
		/// Applies a simple operator (add, sub, set) to a value.
		/// </summary>
		public static void UseSimpleOperator(ref float value, float change, SimpleOperator op)
		{
			if(SimpleOperator.Add == op)
			{
				value += change;
			}
			else if(SimpleOperator.Sub == op)
			{
				value -= change;
			}
			else
			{
				value = change;
			}
		}

		/// <summary>
		/// Applies a simple operator (add, sub, set) to a value.
		/// </summary>
		public static void UseSimpleOperator(ref int value, int change, SimpleOperator op)
		{
			if(SimpleOperator.Add == op)
			{
				value += change;
			}
			else if(SimpleOperator.Sub == op)
			{
				value -= change;
			}
			else
			{
				value = change;
			}
		}

		/// <summary>
		/// Applies an enable selection to a bool.
		/// </summary>
		public static void Enable(ref bool enabled, EnableSelection selection)
		{
			if(EnableSelection.Enable == selection)
			{
				enabled = true;
			}
			else if(EnableSelection.Disable == selection)
			{
				enabled = false;
			}
			else if(EnableSelection.Toggle == selection)
			{
				enabled = !enabled;
			}
		}
	}

	/// <summary>
	/// Combines values (sum or average).
	/// </summary>
	public static class MultiValueHelper
	{
		/// <summary>
		/// The sum or average of values (0 without values).
		/// </summary>
		public static float GetMultiValue(this List<float> values, MultiFloatValueUse use)
		{
			if(values == null || values.Count == 0)
			{
				return 0;
			}
			float sum = 0;
			for(int i = 0; i < values.Count; i++)
			{
				sum += values[i];
			}
			return MultiFloatValueUse.Average == use ? sum / values.Count : sum;
		}

		/// <summary>
		/// The sum or average of values (0 without values, the average is rounded down).
		/// </summary>
		public static int GetMultiValue(this List<int> values, MultiFloatValueUse use)
		{
			if(values == null || values.Count == 0)
			{
				return 0;
			}
			long sum = 0;
			for(int i = 0; i < values.Count; i++)
			{
				sum += values[i];
			}
			return (int)(MultiFloatValueUse.Average == use ? sum / values.Count : sum);
		}
	}

	/// <summary>
	/// Changes a bool: enable, disable or toggle.
	/// </summary>
	public enum EnableSelection
	{
		Enable, Disable, Toggle
	}

	/// <summary>
	/// Rounds values.
	/// </summary>
	public static class RoundingHelper
	{
		/// <summary>
		/// Rounds a value with a rounding.
		/// </summary>
		public static float Round(float value, Rounding rounding)
		{
			if(Rounding.Ceil == rounding)
			{
				return (float)Math.Ceiling(value);
			}
			else if(Rounding.Floor == rounding)
			{
				return (float)Math.Floor(value);
			}
			else if(Rounding.Round == rounding)
			{
				return (float)Math.Round(value, MidpointRounding.AwayFromZero);
			}
			return value;
		}
	}

	/// <summary>
	/// Array helpers.
	/// </summary>
	public static class ArrayHelper
	{
		/// <summary>
		/// Adds a value to an array.
		/// </summary>
		public static void Add<T>(ref T[] array, T value)
		{
			T[] result = new T[array == null ? 1 : array.Length + 1];
			if(array != null)
			{
				Array.Copy(array, result, array.Length);
			}
			result[result.Length - 1] = value;
			array = result;
		}

		/// <summary>
		/// Removes the value at an index from an array.
		/// </summary>
		public static void RemoveAt<T>(ref T[] array, int index)
		{
			List<T> list = new List<T>(array);
			list.RemoveAt(index);
			array = list.ToArray();
		}

		/// <summary>
		/// Sets a list to an empty list.
		/// </summary>
		public static void GetBlank<T>(ref List<T> list)
		{
			if(list == null)
			{
				list = new List<T>();
			}
			else
			{
				list.Clear();
			}
		}

		/// <summary>
		/// Sets an array to an empty array.
		/// </summary>
		public static void GetBlank<T>(ref T[] array)
		{
			array = new T[0];
		}

		/// <summary>
		/// Creates an array filled with a value.
		/// </summary>
		public static T[] CreateArray<T>(int size, T value)
		{
			T[] array = new T[size];
			for(int i = 0; i < size; i++)
			{
				array[i] = value;
			}
			return array;
		}

		/// <summary>
		/// A vector as float array.
		/// </summary>
		public static float[] ToArray(Vector3 vector)
		{
			return new float[] { vector.x, vector.y, vector.z };
		}

		/// <summary>
		/// A float array as vector.
		/// </summary>
		public static Vector3 GetVector3(float[] array)
		{
			return array != null && array.Length >= 3 ? new Vector3(array[0], array[1], array[2]) : Vector3.zero;
		}

		/// <summary>
		/// Removes all null entries from a list and returns it.
		/// </summary>
		public static List<T> RemoveAllNull<T>(List<T> list) where T : class
		{
			if(list != null)
			{
				list.RemoveAll(delegate(T entry)
				{
					return entry == null || (entry is UnityEngine.Object && !(UnityEngine.Object)(object)entry);
				});
			}
			return list;
		}
	}

	/// <summary>
	/// Vector helpers: distances, directions, angles and screen positions.
	/// </summary>
	public static class VectorHelper
	{
		/// <summary>
		/// The distance of two positions, optionally without the height (by horizontal plane).
		/// </summary>
		public static float Distance(Vector3 position, Vector3 position2, bool ignoreHeight, HorizontalPlaneType horizontalPlane)
		{
			if(ignoreHeight)
			{
				if(HorizontalPlaneType.XZ == horizontalPlane)
				{
					position.y = position2.y;
				}
				else
				{
					position.z = position2.z;
				}
			}
			return Vector3.Distance(position, position2);
		}

		/// <summary>
		/// The direction from a position to a target position.
		/// </summary>
		public static Vector3 GetDirection(Vector3 position, Vector3 target)
		{
			return target - position;
		}

		/// <summary>
		/// The rotation looking from a position at a target.
		/// </summary>
		public static Quaternion LookAt(Vector3 position, Vector3 target)
		{
			Vector3 direction = target - position;
			return direction == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(direction);
		}

		/// <summary>
		/// The horizontal angle from a transform's forward to a target.
		/// </summary>
		public static float HorizontalAngle(Transform transform, Vector3 target, HorizontalPlaneType horizontalPlane)
		{
			Vector3 direction = transform.InverseTransformPoint(target);
			return HorizontalPlaneType.XZ == horizontalPlane ?
				Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg :
				Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// The horizontal angle from a transform's position to a target in world space.
		/// </summary>
		public static float HorizontalAngleGlobal(Transform transform, Vector3 target, HorizontalPlaneType horizontalPlane)
		{
			Vector3 direction = target - transform.position;
			return HorizontalPlaneType.XZ == horizontalPlane ?
				Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg :
				Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Where a target is seen from a transform: front, back, left or right.
		/// </summary>
		public static Orientation GetOrientation(Transform transform, Transform target, HorizontalPlaneOverride horizontalPlane)
		{
			float angle = VectorHelper.HorizontalAngle(transform, target.position, horizontalPlane.GetPlane());
			if(angle >= -45 && angle <= 45)
			{
				return Orientation.Front;
			}
			else if(angle > 45 && angle < 135)
			{
				return Orientation.Right;
			}
			else if(angle < -45 && angle > -135)
			{
				return Orientation.Left;
			}
			return Orientation.Back;
		}

		/// <summary>
		/// A world position on the screen (in the default screen size).
		/// </summary>
		public static Vector3 WorldToScreenPosition(Vector3 position)
		{
			Camera camera = Maki.Game.Camera;
			Vector3 screen = camera != null ? camera.WorldToScreenPoint(position) : position;
			screen.y = Screen.height - screen.y;
			return Maki.UI.DefaultScreenMatrix.Matrix.inverse.MultiplyPoint3x4(screen);
		}

		/// <summary>
		/// The center of the screen.
		/// </summary>
		public static Vector3 GetScreenCenter()
		{
			return Maki.UISystem.GetScreenCenter();
		}
	}

	/// <summary>
	/// Where a target is seen from an object.
	/// </summary>
	public enum Orientation
	{
		None, Front, Back, Left, Right
	}

	/// <summary>
	/// The plane that is horizontal.
	/// </summary>
	public enum HorizontalPlaneType
	{
		XZ, XY, SidescrollerXY
	}

	/// <summary>
	/// Uses the game's horizontal plane or its own.
	/// </summary>
	public class HorizontalPlaneOverride : BaseData
	{
		/// <summary>
		/// Use its own horizontal plane.
		/// </summary>
		public bool useOverride = false;

		/// <summary>
		/// The own horizontal plane.
		/// </summary>
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;

		/// <summary>
		/// The horizontal plane in use.
		/// </summary>
		public HorizontalPlaneType GetPlane()
		{
			return this.useOverride ? this.horizontalPlane : Maki.GameSettings.horizontalPlane;
		}

		/// <summary>
		/// True when the plane in use is XZ (3D).
		/// </summary>
		public bool IsXZ
		{
			get { return HorizontalPlaneType.XZ == this.GetPlane(); }
		}
	}

	/// <summary>
	/// Wraps Unity's instantiate, destroy and random calls.
	/// </summary>
	public static class UnityWrapper
	{
		private static System.Random random = new System.Random();

		/// <summary>
		/// A random int from min (included) to max (excluded).
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : UnityWrapper.random.Next(min, max);
		}

		/// <summary>
		/// A random float from min to max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)UnityWrapper.random.NextDouble() * (max - min);
		}

		/// <summary>
		/// Creates an instance of a prefab.
		/// </summary>
		public static GameObject Instantiate(GameObject prefab)
		{
			return UnityEngine.Object.Instantiate(prefab);
		}

		/// <summary>
		/// Creates an instance of a prefab at a position and rotation.
		/// </summary>
		public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			return UnityEngine.Object.Instantiate(prefab, position, rotation);
		}

		/// <summary>
		/// Creates an instance of a prefab under a parent.
		/// </summary>
		public static GameObject Instantiate(GameObject prefab, Transform parent)
		{
			return UnityEngine.Object.Instantiate(prefab, parent);
		}

		/// <summary>
		/// Destroys a game object.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			if(gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Reads data from XML text (as written by DataObject.ToXML).
	/// </summary>
	public class XMLParser
	{
		private string xml;

		private AssetLookUp lookUp;

		public XMLParser(string xml)
		{
			this.xml = xml;
		}

		public XMLParser(string xml, AssetLookUp lookUp)
		{
			this.xml = xml;
			this.lookUp = lookUp;
		}

		/// <summary>
		/// The data of the XML text.
		/// </summary>
		public DataObject Parse()
		{
			return DataObject.FromXML(this.xml, this.lookUp);
		}
	}
}
