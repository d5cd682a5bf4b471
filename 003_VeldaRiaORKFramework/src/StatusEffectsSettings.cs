using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for status effects.
	/// </summary>
	public class StatusEffectsSettings : GenericAssetListSettings<StatusEffectAsset, StatusEffectSetting>
	{
		public override string Filename
		{
			get { return "Status Effects"; }
		}

		public StatusEffectsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Gets the status effects of a status effect type.
		/// </summary>
		/// <returns>The status effects.</returns>
		/// <param name="type">The status effect type.</param>
		public List<StatusEffectSetting> GetEffectsByType(AssetSelection<StatusEffectTypeAsset> type)
		{
			List<StatusEffectSetting> list = new List<StatusEffectSetting>();
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.assets[i].Settings.type.Is(type))
				{
					list.Add(this.assets[i].Settings);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the status effects of a status effect type to a list.
		/// </summary>
		/// <param name="type">The status effect type.</param>
		/// <param name="list">The list the effects are added to.</param>
		public void GetEffectsByType(StatusEffectTypeAsset type, ref List<StatusEffectSetting> list)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (type != null && this.assets[i].Settings.type.StoredAsset == type)
				{
					list.Add(this.assets[i].Settings);
				}
			}
		}

		/// <summary>
		/// Applies and removes the automatic status effects of a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void CheckAuto(Combatant combatant)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				this.assets[i].Settings.CheckAuto(combatant);
			}
		}

		/// <summary>
		/// Registers the automatic status effects to the status changes of a combatant that their
		/// apply and remove conditions check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void RegisterStatusChanges(Combatant combatant)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				StatusEffectSetting effect = this.assets[i].Settings;
				if (effect.autoApply && effect.applyConditions != null)
				{
					effect.applyConditions.RegisterStatusChanges(combatant, effect);
				}
				if (effect.autoRemove && effect.removeConditions != null)
				{
					effect.removeConditions.RegisterStatusChanges(combatant, effect);
				}
			}
		}

		/// <summary>
		/// Unregisters the automatic status effects from the status changes of a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void UnregisterStatusChanges(Combatant combatant)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				StatusEffectSetting effect = this.assets[i].Settings;
				if (effect.autoApply && effect.applyConditions != null)
				{
					effect.applyConditions.UnregisterStatusChanges(combatant, effect);
				}
				if (effect.autoRemove && effect.removeConditions != null)
				{
					effect.removeConditions.UnregisterStatusChanges(combatant, effect);
				}
			}
		}
	}
}
