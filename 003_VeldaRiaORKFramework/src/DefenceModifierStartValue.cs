using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable()]
	/// <summary>
	/// Represents a start value setting for a defence modifier attribute.
	/// </summary>
	public class DefenceModifierStartValue : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// The attribute to set the start value.
		/// </summary>
		public DefenceModifierAttributeSelection modifier = new DefenceModifierAttributeSelection ();
		[EditorHelp("Start Value", "Set the start value of the defence modifier attribute.", "")]
		/// <summary>
		/// The start value.
		/// </summary>
		public float startValue = 0.0f;

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// The foldout shows the selected modifier attribute.
			return this.modifier.ToString();
		}
	}
}
