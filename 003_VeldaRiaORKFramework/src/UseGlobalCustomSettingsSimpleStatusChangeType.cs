using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// -HTML- <summary>
	/// <para>Uses defined global custom settings.</para>
	/// <para>Forwards the combatant as user and target to the 'Use' function (no variables or selected data are forwarded).</para>
	/// </summary>
	[EditorSettingInfo("Use Global Custom Settings", "Uses defined global custom settings.\nForwards the combatant as user and target to the 'Use' function (no variables or selected data are forwarded).")]
	public class UseGlobalCustomSettingsSimpleStatusChangeType : BaseSimpleStatusChangeType
	{//InternalDoc: Base Type BaseStatusChangeType #######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//variables/constructor


		//Inspector Variables
		//---------------------------Change Status------------------
		//***EditorHelpVideo: Status Change-Simple#Use_Global
		/// -HTML- <summary>
		/// <para>Select the global custom settings that will be used.</para>
		/// </summary>
		[EditorHelp("Global Custom Settings", "Select the global custom settings that will be used.")]
		public AssetSelection<GlobalCustomSettingsAsset> customSettings = new AssetSelection<GlobalCustomSettingsAsset>();

		/// -HTML- <summary>
		/// <para>Define the info text that will be passed to the custom setting's 'Use' function.</para>
		/// <para>This can e.g. be used to perform different tasks in the function based on the passed on value.</para>
		/// </summary>
		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\nThis can e.g. be used to perform different tasks in the function based on the passed on value.")]
		public StringValue<GameObjectSelection> info = new StringValue<GameObjectSelection>();


		//--------------------------------Conditions----------------
		//***EditorHelpVideo: Status Change-Simple#Conditions
		/// -HTML- <summary>
		/// <para>Define the conditions that must be valid to use this status change on the battle menu's user.</para>
		/// <para>The user of the battle menu will be checked.</para>
		/// </summary>
		[EditorFoldout("Conditions", "Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		//---------------------------------------------------------------------------------------------------------------
		//use global custom settings constructor
		public UseGlobalCustomSettingsSimpleStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public override void Use(Combatant combatant)
		{
			// Nothing is used when no global custom settings asset is selected or the combatant
			// fails the conditions.
			if(this.customSettings.StoredAsset != null  &&  this.conditions.Check(combatant))
			{
				// The combatant is passed as both user and target, and the two trailing nulls mean
				// no variables or selected data are forwarded, as the class summary states.
				this.customSettings.StoredAsset.Settings.Instance.Use(
					combatant,
					combatant,
					this.info.GetValue(combatant.Call),
					null,
					null);
			}
		}
	}
	//InternalDoc: Base type (see BaseSimpleStatusChangeType for further information) ############################
}
