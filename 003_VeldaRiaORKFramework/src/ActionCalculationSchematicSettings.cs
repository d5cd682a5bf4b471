using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds the schematics run before and after an action's outcome is calculated, for a single
	/// target or a list of targets.
	/// </summary>
	public class ActionCalculationSchematicSettings : BaseData
	{//InternalDoc: Final #################################################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//schematic
		/// -HTML- <summary>
		/// <para>Select the schematic asset that will be performed before calculating the action's outcome.</para>
		/// <para>For the user: The user will be used as 'Machine Object', the target(s) as 'Starting Object'.</para>
		/// <para>For the target: The individual target will be used as 'Machine Object', the user as 'Starting Object'.</para>
		/// </summary>
		[EditorHelp("Pre Calculation Schematic Asset", "Select the schematic asset that will be performed before calculating the action's outcome.\nFor the user: The user will be used as 'Machine Object', the target(s) as 'Starting Object'.\nFor the target: The individual target will be used as 'Machine Object', the user as 'Starting Object'.")]
		public AssetSource<MakinomSchematicAsset> preSchematicAsset = new AssetSource<MakinomSchematicAsset>();


		/// -HTML- <summary>
		/// <para>Select the schematic asset that will be performed after calculating the action's outcome.</para>
		/// <para>For the user: The user will be used as 'Machine Object', the target(s) as 'Starting Object'.</para>
		/// <para>For the target: The individual target will be used as 'Machine Object', the user as 'Starting Object'.</para>
		/// </summary>
		[EditorHelp("Post Calculation Schematic Asset", "Select the schematic asset that will be performed after calculating the action's outcome.\nFor the user: The user will be used as 'Machine Object', the target(s) as 'Starting Object'.\nFor the target: The individual target will be used as 'Machine Object', the user as 'Starting Object'.")]
		public AssetSource<MakinomSchematicAsset> postSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		//---------------------------------------------------------------------------------------------------------------
		//constructor
		public ActionCalculationSchematicSettings()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use schematic
		protected virtual void UseSchematic(
			MakinomSchematicAsset asset,
			Combatant user,
			object target,
			BaseAction action)
		{
			//shematic asset
			if(asset != null)
			{
				// A new schematic is created for every call, so pre and post runs and each target
				// get their own instance.
				BattleActionSchematic schematic = new BattleActionSchematic(
					asset);
				// Without an action the schematic keeps its own variables and selected data
				// instead of sharing the action's.
				if(action != null)
				{
					//variables
					schematic.Variables = action.Variables;
					//selected data
					schematic.SelectedData = action.SelectedData;
				}
				//set object target schematic
				schematic.PlaySchematic(
					action,
					null,
					user,
					target,
					false,
					MachineUpdateType.Update,
					user != null ? user.InputID : Maki.Control.InputID);
			}
		}
		//---------------------------------------------------------------------------------------------------------------
		//use pre schematic
		public virtual void UsePreSchematic(
			Combatant user,
			Combatant target,
			BaseAction action)
		{
			// Single target overload: the target becomes the schematic's starting object and the
			// user its machine object.
			this.UseSchematic(
				this.preSchematicAsset.StoredAsset,
				user,
				target,
				action);
		}
		//---------------------------------------------------------------------------------------------------------------
		//use pre schematic
		public virtual void UsePreSchematic(
			Combatant user,
			List<Combatant> target,
			BaseAction action)
		{
			// List overload: the whole target list is passed as one object, so the schematic runs
			// once for all targets instead of once per target.
			this.UseSchematic(
				this.preSchematicAsset.StoredAsset,
				user,
				target,
				action);
		}
		//---------------------------------------------------------------------------------------------------------------
		//use post schematic
		public virtual void UsePostSchematic(
			Combatant user,
			Combatant target,
			BaseAction action)
		{
			// Runs after the outcome is calculated; nothing happens when no post schematic asset
			// is stored.
			this.UseSchematic(
				this.postSchematicAsset.StoredAsset,
				user,
				target,
				action);
		}
		//---------------------------------------------------------------------------------------------------------------
		//use post schematic
		public virtual void UsePostSchematic(
			Combatant user,
			List<Combatant> target,
			BaseAction action)
		{
			// Same as the single target post call, but with the list of targets passed as one
			// starting object.
			this.UseSchematic(
				this.postSchematicAsset.StoredAsset,
				user,
				target,
				action);
		}
	}
	//InternalDoc: Final #################################################################################################
}
