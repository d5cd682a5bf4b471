// Stand-in for the base framework (VeldaRia.Makinom): the call information that values, checks and
// formulas are evaluated with (user, target, local variables, selected data).

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Information of a call: who uses what on whom, with which local variables and selected data.
	/// </summary>
	public partial interface IDataCall
	{
		/// <summary>
		/// The user of the call (e.g. a combatant), or null.
		/// </summary>
		object User { get; }

		/// <summary>
		/// The target of the call, or null.
		/// </summary>
		object Target { get; }

		/// <summary>
		/// The local variables of the call.
		/// </summary>
		VariableHandler Variables { get; }

		/// <summary>
		/// The local selected data of the call.
		/// </summary>
		SelectedDataHandler SelectedData { get; }

		/// <summary>
		/// The input ID of the call.
		/// </summary>
		int InputID { get; }
	}

	/// <summary>
	/// A plain data call.
	/// </summary>
	public partial class DataCall : IDataCall
	{
		protected object user;

		protected object target;

		protected VariableHandler variables;

		protected SelectedDataHandler selectedData;

		protected int inputID = 0;

		public DataCall()
		{
		}

		public DataCall(object user)
		{
			this.user = user;
		}

		public DataCall(object user, object target)
		{
			this.user = user;
			this.target = target;
		}

		public DataCall(object user, VariableHandler variables, SelectedDataHandler selectedData)
		{
			this.user = user;
			this.variables = variables;
			this.selectedData = selectedData;
		}

		public DataCall(object user, object target, VariableHandler variables, SelectedDataHandler selectedData)
		{
			this.user = user;
			this.target = target;
			this.variables = variables;
			this.selectedData = selectedData;
		}

		public virtual object User
		{
			get { return this.user; }
			set { this.user = value; }
		}

		public virtual object Target
		{
			get { return this.target; }
			set { this.target = value; }
		}

		/// <summary>
		/// The local variables; created on first use.
		/// </summary>
		public virtual VariableHandler Variables
		{
			get
			{
				if(this.variables == null)
				{
					this.variables = new VariableHandler();
				}
				return this.variables;
			}
			set { this.variables = value; }
		}

		/// <summary>
		/// The local selected data; created on first use.
		/// </summary>
		public virtual SelectedDataHandler SelectedData
		{
			get
			{
				if(this.selectedData == null)
				{
					this.selectedData = new SelectedDataHandler();
				}
				return this.selectedData;
			}
			set { this.selectedData = value; }
		}

		public virtual int InputID
		{
			get { return this.inputID; }
			set { this.inputID = value; }
		}
	}
}
