/*
 * Defines a named, reusable set of status conditions and the asset type that stores it. EditorName
 * reads and writes the same name field, so renaming the entry in the editor changes name directly.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Status condition template asset class.
	/// </summary>
	public class StatusConditionTemplateAsset : MakinomGenericAsset<StatusConditionTemplate>
	{
		public StatusConditionTemplateAsset() : base()
		{
		}

		/// <summary>
		/// Fixed label for this asset type.
		/// </summary>
		public override string DataName
		{
			get { return "Status Condition Template"; }
		}
	}
	
	/// <summary>
	/// Status condition template class.
	/// </summary>
	public class StatusConditionTemplate : BaseIndexData
	{
		/// <summary>
		/// The name.
		/// </summary>
		[EditorHelp("Name", "The name of the status condition template.", "")]
		[EditorFoldout("Template Settings", "Define the name of this status condition template.", "")]
		[EditorEndFoldout, EditorWidth(true)]
		public string name = "";
		[EditorFoldout("Status Conditions", "Define the status conditions of this template.\nYou can use this template in other status conditions, e.g. in interactions.", "")]
		[EditorEndFoldout]
		public StatusConditionSettings conditions
			= new StatusConditionSettings();
		
		public StatusConditionTemplate() : base()
		{
		}

		/// <summary>
		/// The name is handed to the base class and also stored in the name field that EditorName
		/// exposes.
		/// </summary>
		public StatusConditionTemplate(string name) : base(name)
		{
			this.name = name;
		}

		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}
	}
}
