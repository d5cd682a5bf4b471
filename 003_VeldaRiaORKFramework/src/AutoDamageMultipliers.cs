using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	//InternalDoc: Final #################################################################################################
	public class AutoDamageMultipliers : BaseData
	{//InternalDoc: use multipliers ##################################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//inspector variables
		//---------------------------single---------------
		//***EditorHelpImage: AutoDamageMultiplierSettings-SingleTargetMultiplier.bmp
		/// -HTML- <summary>
		/// <para>Use a damage multiplier when calculating the outcome with a single target.</para>
		/// <para>The multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.</para>
		/// </summary>
		[EditorHelp("Use Single Target Multiplier", "Use a damage multiplier when calculating the outcome with a single target.\nThe multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.")]
		public bool useSingleTargetMultiplier = false;

		/// -HTML- <summary>
		/// <para>Define the damage multiplier that'll be used when calculating the outcome with a single target.</para>
		/// <para>The multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.</para>
		/// </summary>
		[EditorHelp("Single Target Multiplier", "Define the damage multiplier that'll be used when calculating the outcome with a single target.\nThe multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.")]
		[EditorCondition("useSingleTargetMultiplier", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> singleTargetMultiplier;


		//---------------------------multi----------------
		//***EditorHelpImage: AutoDamageMultiplierSettings-MultiTargetMultiplier.bmp
		//***EditorHelpVideo: Item-Multiplier#Multi_Target_Multiplier
		/// -HTML- <summary>
		/// <para>Use a damage multiplier when calculating the outcome with more than one target.</para>
		/// <para>The multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.</para>
		/// </summary>
		[EditorHelp("Use Multi Target Multiplier", "Use a damage multiplier when calculating the outcome with more than one target.\nThe multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.")]
		public bool useMultiTargetMultiplier = false;


		/// -HTML- <summary>
		/// <para>Define the damage multiplier that'll be used when calculating the outcome with more than one target.</para>
		/// <para>The multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.</para>
		/// </summary>
		[EditorHelp("Multi Target Multiplier", "Define the damage multiplier that'll be used when calculating the outcome with more than one target.\nThe multiplier will be multiplied with the already provided damage multiplier - e.g. use 1 for same value, 2 for double or 0.5 for half.")]
		[EditorCondition("useMultiTargetMultiplier", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> multiTargetMultiplier;
		//---------------------------------------------------------------------------------------------------------------
		//initialize auto damage multiplier
		public AutoDamageMultipliers()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public virtual void Use(
			ref float damageMultiplier,
			int targetCount,
			Combatant user,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// A target count of 1 uses only the single target multiplier; zero or negative counts
			// leave the multiplier unchanged.
			if(targetCount == 1)
			{
				// Multipliers are combined by multiplication, e.g. an incoming 1.5 with a single
				// target multiplier of 2 gives 3.
				if(this.useSingleTargetMultiplier)
				{
					// A data call is only built when the value needs one, with the user as both
					// user and target of the call.
					damageMultiplier = damageMultiplier *
						this.singleTargetMultiplier.GetValue(
							this.singleTargetMultiplier.NeedsCall
								? new DataCall(user, user, localVariables, selectedData)
								: null);
				}
			}
			else if(targetCount > 1)
			{
				// Any count above 1 uses the same multi target multiplier, whether 2 or 10
				// targets.
				if(this.useMultiTargetMultiplier)
				{
					// E.g. an incoming 1 with a multi target multiplier of 0.5 halves the damage
					// of each target.
					damageMultiplier = damageMultiplier *
						this.multiTargetMultiplier.GetValue(
							this.multiTargetMultiplier.NeedsCall 
								? new DataCall(user, user, localVariables, selectedData)
								: null);
				}
			}
		}
	}	
}
