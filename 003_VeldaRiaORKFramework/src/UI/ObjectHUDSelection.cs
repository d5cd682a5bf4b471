/*
 * Keeps one object HUD for a game object and shows or hides it based on a condition. Register
 * hooks the condition to variable handlers, so a variable change calls ConditionsChanged, which
 * only sets a flag. The next Tick then checks the condition once and caches the result. Tick
 * updates an existing HUD's visibility. If no HUD exists, it creates one only when the cached
 * check passed, an asset is selected and its settings allow auto display. Remove drops the
 * instance, so a later passing Tick can create a fresh one.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;

	using UnityEngine;

	using VeldaRia.Makinom;

	public class ObjectHUDSelection : BaseData
	{
		protected ObjectHUDInstance hudInstance;

		[EditorHelp("Object HUD", "Select the 'Object' type HUD that will be used.", "")]
		[EditorAssetSelectionCondition("type", "VeldaRia.ORKFramework.UI.ObjectHUDSetting", true)]
		public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();
		public GeneralConditionSetting<GameObjectSelection> condition = new GeneralConditionSetting<GameObjectSelection>();
		
		/// <summary>
		/// Starts true so the first Tick checks the condition; Register and ConditionsChanged set
		/// it again.
		/// </summary>
		protected bool changed = true;
		protected bool lastConditionCheck = false;
		
		public ObjectHUDSelection()
		{
		
		}
		
		public void Tick(IDataCall call, GameObject gameObject)
		{
			// update on condition change only
			if (this.changed)
			{
				this.changed = false;
				this.lastConditionCheck = this.condition.Check(call);
			}
			
			if (this.hudInstance != null)
			{
				// hud exists, update
				this.hudInstance.visible = this.lastConditionCheck;
				this.hudInstance.Tick();
			}
			else
			{
				// hud does not exist, check condition
				if (this.lastConditionCheck && this.hud.StoredAsset != null)
				{
					// Without auto display nothing is created here; the HUD stays absent until the
					// setting allows it.
					if (this.hud.StoredAsset.Settings.autoDisplay)
					{
						// create
						this.hudInstance = (ObjectHUDInstance)this.hud.StoredAsset.Settings.CreateInstance();
						if (this.hudInstance != null)
						{
							this.hudInstance.visible = this.lastConditionCheck;
							this.hudInstance.SetUser(gameObject);
							this.hudInstance.Tick();
						}
					}
				}
			}
		}
		
		public virtual void Remove()
		{
			if (this.hudInstance != null)
			{
				this.hudInstance.Remove();
				this.hudInstance = null;
			}
		}
		
		public virtual void ConditionsChanged()
		{
			this.changed = true;
		}
		
		public virtual void Register(IDataCall call, ref List<VariableHandler> handlers)
		{
			this.condition.Register(call, new Notify(this.ConditionsChanged), ref handlers);

			this.changed = true;
			
			if (this.hudInstance != null)
			{
				// Flags the existing instance while handlers are registered; Unregister clears it
				// again.
				this.hudInstance.IsCalled = true;
			}
		}
		
		public virtual void Unregister(IDataCall call, List<VariableHandler> handlers)
		{
			this.condition.Unregister(call, new Notify(this.ConditionsChanged), handlers);

			if (this.hudInstance != null)
			{
				this.hudInstance.IsCalled = false;
			}
		}
	}
}
