// Stand-in for the base framework (VeldaRia.Makinom): Vector3 variables of the variable handler wait for
// the Unity stand-in's Vector3; until it is merged the handler keeps no Vector3 variables (replaced by VariableHandler.Vector3.cs).
namespace VeldaRia.Makinom
{
	public partial class VariableHandler
	{
		protected virtual bool IsVector3Empty { get { return true; } }
		protected virtual void RemoveVector3(string key) { }
		protected virtual void ClearVector3() { }
		protected virtual bool IsVector3Equal(VariableHandler other) { return true; }
		protected virtual void SaveVector3(DataObject data) { }
		protected virtual void LoadVector3(DataObject data) { }
	}
}
