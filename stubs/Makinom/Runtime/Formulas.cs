// Stand-in for the base framework (VeldaRia.Makinom): formulas. A formula runs its nodes from the
// first one; each node changes the call's value and returns the next node, until none follows.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom.Formulas
{

	/// <summary>
	/// A formula: nodes calculating a value.
	/// </summary>
	public class Formula : BaseIndexData
	{
		/// <summary>
		/// The nodes.
		/// </summary>
		public List<BaseFormulaNode> nodes = new List<BaseFormulaNode>();

		/// <summary>
		/// The most nodes run in one calculation (stops endless loops).
		/// </summary>
		public int maxSteps = 10000;

		/// <summary>
		/// Calculates the formula's value for a call.
		/// </summary>
		public float Calculate(FormulaCall call)
		{
			int current = this.nodes.Count > 0 ? 0 : -1;
			int steps = 0;
			while(current >= 0 && current < this.nodes.Count && steps < this.maxSteps)
			{
				current = this.nodes[current].Calculate(call);
				steps++;
			}
			return call.result;
		}
	}

	/// <summary>
	/// Base of formula nodes: changes the call's value and returns the next node.
	/// </summary>
	public abstract class BaseFormulaNode : BaseNode
	{
		/// <summary>
		/// Calculates the node, returns the next node.
		/// </summary>
		public abstract int Calculate(FormulaCall call);

		/// <summary>
		/// The node's color in the editor.
		/// </summary>
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	/// <summary>
	/// Base of formula check nodes: a success (next) and a failed (nextFail) output.
	/// </summary>
	public abstract class BaseFormulaCheckNode : BaseFormulaNode
	{
		/// <summary>
		/// The next node when the check fails.
		/// </summary>
		public int nextFail = -1;

		public override int GetNextCount()
		{
			return 2;
		}

		public override int GetNext(int index)
		{
			return index == 0 ? this.next : this.nextFail;
		}

		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
			else
			{
				this.nextFail = next;
			}
		}

		public override string GetNextName(int index)
		{
			return index == 0 ? "Success" : "Failed";
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The call of a formula: its user, target and the value it calculates.
	/// </summary>
	public class FormulaCall : DataCall
	{
		/// <summary>
		/// The value of the calculation.
		/// </summary>
		public float result;

		public FormulaCall(float initialValue, object user, object target) : base(user, target)
		{
			this.result = initialValue;
		}

		/// <summary>
		/// The user's game object, or null.
		/// </summary>
		public override GameObject UserGameObject
		{
			get { return ComponentHelper.ToGameObject(this.User); }
		}

		/// <summary>
		/// The target's game object, or null.
		/// </summary>
		public override GameObject TargetGameObject
		{
			get { return ComponentHelper.ToGameObject(this.Target); }
		}
	}

	/// <summary>
	/// The asset of a formula.
	/// </summary>
	public class FormulaAsset : MakinomGenericAsset<Formula>
	{
	}
}
