/*
 * Tracks a sympathy value for every ordered pair of factions and turns gameplay events (kills,
 * stolen items, stolen currency) into symmetric sympathy changes. A single shared instance holds a
 * nested dictionary keyed first by the acting faction and then by the other faction. Init must run
 * before queries, because every lookup goes through Contains and an empty table makes all queries
 * return false, 0 or null. Benefits and price modifiers are read from that table, and the whole
 * table is saved and loaded keyed by faction GUIDs.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class FactionHandler : ISaveData
	{
		/// <summary>
		/// Lazily created by Instance; the constructor is the only place that assigns it.
		/// </summary>
		private static FactionHandler instance;
		public event NotifyFaction2 MemberWasKilled
		{
			add
			{
				this.memberKilledHandler += value;
			}
			remove
			{
				this.memberKilledHandler -= value;
			}
		}
		public event NotifyFaction2 ItemWasTaken
		{
			add
			{
				this.itemTakenHandler += value;
			}
			remove
			{
				this.itemTakenHandler -= value;
			}
		}
		public event NotifyFaction2 CurrencyWasTaken
		{
			add
			{
				this.currencyTakenHandler += value;
			}
			remove
			{
				this.currencyTakenHandler -= value;
			}
		}
		public event NotifyFaction2 SympathyChanged
		{
			add
			{
				this.sympathyChangedHandler += value;
			}
			remove
			{
				this.sympathyChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// Outer key is the faction whose view is stored, inner key is the faction being judged;
		/// Init also stores a row entry for each faction against itself.
		/// </summary>
		private Dictionary<FactionSetting, Dictionary<FactionSetting, float>> sympathy
			= new Dictionary<FactionSetting, Dictionary<FactionSetting, float>>();
		
		private NotifyFaction2 memberKilledHandler;
		private NotifyFaction2 itemTakenHandler;
		private NotifyFaction2 currencyTakenHandler;
		private NotifyFaction2 sympathyChangedHandler;
		
		
		private FactionHandler()
		{
			if (FactionHandler.instance != null)
			{
				Debug.LogError("You can't create two instances of FactionHandler!");
			}
			else
			{
				FactionHandler.instance = this;
			}
		}

		public static FactionHandler Instance
		{
			get
			{
				if(instance == null)
				{
					new FactionHandler();
				}
				return instance;
			}
		}
		
		public void Init()
		{
			this.sympathy.Clear();
			// Zeroes every pair first so the configured sympathy entries below have slots to write
			// into.
			for(int i = 0; i < ORK.Factions.Count; i++)
			{
				var sub = new Dictionary<FactionSetting, float>();
				for(int j = 0; j < ORK.Factions.Count; j++)
				{
					sub.Add(ORK.Factions.Get(j), 0);
				}
				this.sympathy.Add(ORK.Factions.Get(i), sub);
			}
			for(int i = 0; i < ORK.Factions.sympathy.Length; i++)
			{
				ORK.Factions.sympathy[i].SetSympathy();
			}
		}
		
		/// <summary>
		/// Same-faction pairs and nulls count as absent, so self-sympathy is never read or changed
		/// through this class.
		/// </summary>
		public bool Contains(FactionSetting faction, FactionSetting faction2)
		{
			if(faction != null && faction2 != null && faction != faction2)
			{
				Dictionary<FactionSetting, float> sub = null;
				if(this.sympathy.TryGetValue(faction, out sub))
				{
					return sub.ContainsKey(faction2);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Only a strictly negative value counts as hostile; 0 is neutral.
		/// </summary>
		public bool IsEnemy(FactionSetting faction, FactionSetting faction2)
		{
			if(this.Contains(faction, faction2))
			{
				return this.sympathy[faction][faction2] < 0;
			}
			return false;
		}
		
		public float GetSympathy(FactionSetting faction, FactionSetting faction2)
		{
			if(this.Contains(faction, faction2))
			{
				return this.sympathy[faction][faction2];
			}
			return 0;
		}
		
		public void MemberKilled(FactionSetting faction, FactionSetting faction2, float change)
		{
			// The acting faction's changeKill is added to the caller's change; for example change
			// 5 and changeKill -10 add -5 in both directions, turning 0 into -5 so IsEnemy becomes
			// true.
			this.ChangeSympathy(faction, faction2, change + faction.changeKill, SimpleOperator.Add);
			if(this.memberKilledHandler != null)
			{
				this.memberKilledHandler(faction, faction2);
			}
		}
		
		public void ItemTaken(FactionSetting faction, FactionSetting faction2, float change)
		{
			this.ChangeSympathy(faction, faction2, change + faction.changeItem, SimpleOperator.Add);
			if(this.itemTakenHandler != null)
			{
				this.itemTakenHandler(faction, faction2);
			}
		}
		
		public void CurrencyTaken(FactionSetting faction, FactionSetting faction2)
		{
			this.ChangeSympathy(faction, faction2, faction.changeCurrency, SimpleOperator.Add);
			if(this.currencyTakenHandler != null)
			{
				this.currencyTakenHandler(faction, faction2);
			}
		}
		
		public void ChangeSympathy(FactionSetting faction, FactionSetting faction2, float change, SimpleOperator op)
		{
			// Both directions must exist, otherwise nothing changes and no event fires; the same
			// change and operator are applied to each direction.
			if(this.Contains(faction, faction2) && this.Contains(faction2, faction))
			{
				float value = this.sympathy[faction][faction2];
				ValueHelper.UseSimpleOperator(ref value, change, op);
				this.sympathy[faction][faction2] = value;
				
				value = this.sympathy[faction2][faction];
				ValueHelper.UseSimpleOperator(ref value, change, op);
				this.sympathy[faction2][faction] = value;
			
				if(this.sympathyChangedHandler != null)
				{
					this.sympathyChangedHandler(faction, faction2);
				}
			}
		}
		
		public FactionBenefit GetCurrentBenefit(FactionSetting faction, FactionSetting faction2)
		{
			if(this.Contains(faction, faction2))
			{
				float sympathy = this.sympathy[faction][faction2];
				// Benefits are checked in array order and the first whose range holds the value
				// wins; empty asset slots are skipped.
				for(int i = 0; i < faction.benefits.Length; i++)
				{
					if(faction.benefits[i].StoredAsset != null)
					{
						var benefit = faction.benefits[i].StoredAsset.Settings;
						if(benefit.InSympathyRange(sympathy))
						{
							return benefit;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// sell and buy stay at the caller's values when no benefit range matches.
		/// </summary>
		public void GetPriceModifiers(FactionSetting faction, FactionSetting faction2, ref float sell, ref float buy)
		{
			if(this.Contains(faction, faction2))
			{
				float sympathy = this.sympathy[faction][faction2];
				for(int i = 0; i < faction.benefits.Length; i++)
				{
					if(faction.benefits[i].StoredAsset != null)
					{
						var benefit = faction.benefits[i].StoredAsset.Settings;
						if(benefit.InSympathyRange(sympathy))
						{
							sell = benefit.sellMod;
							buy = benefit.buyMod;
							return;
						}
					}
				}
			}
		}
		
		public DataObject SaveGame()
		{
			var obj = new DataObject();
			foreach(var pair in this.sympathy)
			{
				var data = new DataObject();
				foreach(var pair2 in pair.Value)
				{
					data.Set(pair2.Key.GUID, pair2.Value);
				}
				obj.Set(pair.Key.GUID, data);
			}
			return obj;
		}
		
		public void LoadGame(DataObject data)
		{
			// Factions absent from the save get no row, and a null save leaves the table empty
			// until Init runs again.
			this.sympathy.Clear();
			if(data != null)
			{
				for(int i = 0; i < ORK.Factions.Count; i++)
				{
					var faction = ORK.Factions.Get(i);
					var fData = data.GetFile(faction.GUID);
					if(fData != null)
					{
						var sub = new Dictionary<FactionSetting, float>();
						for(int j = 0; j < ORK.Factions.Count; j++)
						{
							// Self entries are not restored, unlike in Init.
							if(i != j)
							{
								var faction2 = ORK.Factions.Get(j);
								// Starts at 0 before the lookup for this pair.
								float sympathy = 0;
								fData.Get(faction2.GUID, ref sympathy);
								sub.Add(faction2, sympathy);
							}
						}
						this.sympathy.Add(faction, sub);
					}
				}
			}
		}
	}
}
