using VeldaRia.Makinom;
using UnityEngine;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status bonus.
	/// </summary>
	public class StatusBonus : BaseIndexData
	{
        #region fields
	    #region name
		/// <summary>
		/// Name for the editor.
		/// </summary>
	    [EditorHelp("Name", "The name of this status bonus.", "")]
	    [EditorFoldout("Base Settings", "Set the name and base settings of this status bonus.", "")]
	    [EditorWidth(true)]
	    [EditorEndFoldout]
	    public string name = "";
		#endregion
		/// <summary>
		/// The settings.
		/// </summary>
		public StatusBonusSetting setting = new StatusBonusSetting();
		#endregion

		#region properties
		/// <summary>
		/// Gets the name of the editor.
		/// </summary>
		/// <value>The name of the editor.</value>
		public override string EditorName
		{
			get
			{
				// The editor name and the name field are the same storage, so renaming in the
				// editor renames the bonus.
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="StatusBonus"/> class.
		/// </summary>
		public StatusBonus()
		{
			
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="StatusBonus"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		public StatusBonus(string name) : base(name)
		{
			// The name is assigned again here so the field matches what was passed to the base
			// constructor.
			this.name = name;
		}
		#endregion
	}
}
