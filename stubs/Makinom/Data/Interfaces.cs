// Stand-in for the base framework (VeldaRia.Makinom): small interfaces of data (timestamps, text codes,
// renaming, sub data, custom text codes) and the call's game objects.
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Data with the game time it was added at.
	/// </summary>
	public interface ITimestamp
	{
		float Timestamp { get; set; }
	}

	/// <summary>
	/// Data offering text codes (see the TextCode attribute): the text of a code by index.
	/// </summary>
	public interface ITextCode
	{
		string GetTextCode(int index);
	}

	/// <summary>
	/// Data whose name and description can be changed at runtime.
	/// </summary>
	public interface IRenameable
	{
		string RenameableName { get; set; }

		string RenameableDescription { get; set; }
	}

	/// <summary>
	/// Data with sub data (e.g. the attributes of an attack modifier).
	/// </summary>
	public interface ISubData
	{
		string[] GetEditorSubDataNames();

		int GetSubDataCount();

		IContent GetSubDataContent(int index);
	}

	/// <summary>
	/// Provides its own text codes (e.g. a combatant in texts of its game object).
	/// </summary>
	public interface ICustomTextCodes
	{
		/// <summary>
		/// Replaces the own text codes in the text (variables are used for variable text codes).
		/// </summary>
		void ReplaceCustomTextCodes(ref string text, VariableHandler variables);
	}

	/// <summary>
	/// Formats a float value as text.
	/// </summary>
	public delegate string FormatFloatValue(float value);

	public partial interface IDataCall
	{
		/// <summary>
		/// The game object of the user, or null.
		/// </summary>
		GameObject UserGameObject { get; }

		/// <summary>
		/// The game object of the target, or null.
		/// </summary>
		GameObject TargetGameObject { get; }
	}

	public partial class DataCall
	{
		/// <summary>
		/// The user as game object (a game object or a component's game object).
		/// </summary>
		public virtual GameObject UserGameObject
		{
			get { return DataCall.ToGameObject(this.user); }
		}

		/// <summary>
		/// The target as game object (a game object or a component's game object).
		/// </summary>
		public virtual GameObject TargetGameObject
		{
			get { return DataCall.ToGameObject(this.target); }
		}

		protected static GameObject ToGameObject(object value)
		{
			if(value is GameObject)
			{
				return (GameObject)value;
			}
			else if(value is Component)
			{
				return ((Component)value).gameObject;
			}
			return null;
		}
	}
}
