using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{

	/// <summary>
	/// Absorb status value.
	/// </summary>
	public class AbsorbStatusValue : BaseData{
		
		/// <summary>
		/// Absorb only positive changes to the status.
		/// </summary>
		[EditorHelp("Only Positive", "Only positive damage will be absorbed, i.e. only real damage (not healing).", "")]
		public bool onlyPositive=false;
		
		/// <summary>
		/// The percentage of the change that will be absorbed.
		/// </summary>
		[EditorHelp("Percent", "The percent of the damage that will be absorbed.", "")]
		public FloatValue<GameObjectSelection> percent=new FloatValue<GameObjectSelection>();
		
		/// <summary>
		/// Absorb changed value to another status value.
		/// </summary>
		[EditorHelp("To Other Status Value", "Absorb the damage into a different status value.", "")]
		public bool toOther=false;
		
		/// <summary>
		/// The other status value to absorb.
		/// </summary>
		[EditorIndent]
		[EditorCondition("toOther", true)]
		[EditorHelp("Other Status Value", "Select the status value that will absorb the damage.", "")]
		[EditorEndCondition]
		public AssetSelection<StatusValueAsset> otherStatus=new AssetSelection<StatusValueAsset>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AbsorbStatusValue"/> class.
		/// </summary>
		public AbsorbStatusValue(){
		}
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data){
			// Reads data saved with a plain float percent and wraps it in a FloatValue.
			base.SetData(data);
			
			if(data.Contains<float>("percent")){
				// Stays at 1 only if the Get call does not write the value.
				float tempFloat=1;
				data.Get("percent", ref tempFloat);
				this.percent=new FloatValue<GameObjectSelection>(tempFloat);
			}
		}
		
		/// <summary>
		/// Can this instance absorb the specified change value.
		/// </summary>
		/// <returns><c>true</c> if this instance can absorb the specified change; otherwise, <c>false</c>.</returns>
		/// <param name="change">Change value.</param>
		public bool CanAbsorb(int change){
			// Zero never counts; with onlyPositive, negative changes such as healing are also
			// refused.
			return change!=0&&(!this.onlyPositive||change>0);
		}
		
		/// <summary>
		/// Absorb the specified change value by the specified callParameter and localVariables.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <param name="status">The status setting.</param>
		/// <param name="change">The absorbed change.</param>
		/// <param name="isCritical">If set to <c>true</c> the change is from a critical hit.</param>
		/// <param name="ignoreLimit">If set to <c>true</c> ignore value limits.</param>
		/// <param name="ignoreBarrier">If set to <c>true</c> ignore barrier.</param>
		/// <param name="showFlyingText">If set to <c>true</c> show flying text.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		/// <param name="changeSource">Change source.</param>
		public void Absorb(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData, StatusValueSetting status, int change, bool isCritical, bool ignoreLimit, bool ignoreBarrier, bool showFlyingText, bool showConsole, object changeSource){
			// The absorbing value belongs to the user, not the target. It falls back to the
			// damaged status when no other status asset is selected, even if toOther is set.
			StatusValue statusValue=user.Status.Get(this.toOther&&this.otherStatus.StoredAsset!=null?this.otherStatus.StoredAsset.Settings:status);
			if(statusValue!=null){
				// Builds a DataCall only when the percent value needs one.
				float percentage=this.percent.GetValue(this.percent.NeedsCall?new DataCall(user, target, localVariables, selectedData):null);
				if(percentage!=0){
					// Percent is out of 100 and the result is truncated toward zero: change 37 at
					// 50 percent gives 18.5, stored as 18; -37 gives -18.
					float newChange=change*percentage;
					newChange/=100.0f;
					int val=(int)newChange;
					// Normal status values also raise their base value by the same amount, so the
					// absorbed amount stays after the current value is recalculated.
					if(statusValue.IsNormal()){
						statusValue.AddBaseValueAccess(val);
					}
					statusValue.AddValueAccess(val, isCritical, true,false, ignoreLimit, ignoreBarrier, showFlyingText, showConsole, new StatusValueChangeSource(changeSource, target, null, localVariables, selectedData));
				}
			}
		}
	}
}
