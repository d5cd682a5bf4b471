/*
 * Presents a status value and an integer cost as a shortcut, for display and drag-and-drop only.
 * The cost doubles as the shortcut's quantity. Names, icons and custom content come from the
 * wrapped status value setting. Every targeting and use method returns false or an empty list, so
 * the shortcut cannot be used or targeted.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value cost shortcut.
	/// </summary>
	public class StatusValueCostShortcut : IShortcut, IPreviewable
	{
		protected StatusValueSetting statusValue;
		protected int cost = 0;
		
		public StatusValueCostShortcut(StatusValueSetting statusValue, int cost)
		{
			this.statusValue = statusValue;
			this.cost = cost;
		}

		/// <summary>
		/// The requested quantity becomes the copy's cost; the status value setting is shared, not
		/// copied.
		/// </summary>
		public IShortcut GetCopy(int quantity)
		{
			return new StatusValueCostShortcut(this.statusValue, quantity);
		}

		/// <summary>
		/// Two shortcuts match only when they hold the same setting reference and the same cost, so
		/// copies with different quantities are not equal.
		/// </summary>
		public bool IsEqual(IShortcut shortcut)
		{
			StatusValueCostShortcut other = shortcut as StatusValueCostShortcut;
			return other != null && this.statusValue == other.statusValue && this.cost == other.cost;
		}

		public int Quantity
		{
			get
			{
				return this.cost;
			}
			set
			{
				this.cost = value;
			}
		}

		public string QuantityFormatted
		{
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}

		public string FormatQuantity(int quantity)
		{
			return this.statusValue.FormatValue(this.Quantity);
		}

		/// <summary>
		/// Only the amount above the minimum can be spent. For example, value 50, minimum 10, cost
		/// 15 and quantity 2 gives 40 &gt;= 30, which is true.
		/// </summary>
		public bool HasEnough(Combatant combatant, int quantity)
		{
			StatusValue status = combatant.Status.Get(this.statusValue);
			return status.GetValue()-status.GetMinValue() >= this.cost*quantity;
		}

		public StatusValueSetting Settings
		{
			get
			{
				return this.statusValue;
			}
		}

		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return new List<Combatant>();
		}

		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}

		public bool IsUseable(UseableIn useIn)
		{
			return false;
		}

		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts)
		{
			return false;
		}

		public bool IsDropable()
		{
			return false;
		}

		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}

		public int ID
		{
			get
			{
				return statusValue.ID;
			}
		}

		public string GetName()
		{
			return statusValue.GetName();
		}

		public string GetShortName()
		{
			return statusValue.GetShortName();
		}

		public string GetDescription()
		{
			return statusValue.GetDescription();
		}

		public string GetIconTextCode()
		{
			return statusValue.GetIconTextCode();
		}

		public Texture GetIconTexture()
		{
			return statusValue.GetIconTexture();
		}

        public virtual Sprite GetIconSprite()
        {
			return statusValue.GetIconSprite();
		}
		
		public virtual string GetCustomContent(string contentKey)
		{
			return statusValue.GetCustomContent(contentKey);
		}

		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}

		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return null;
		}

		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}

		/// <summary>
		/// The setting is stored by GUID and the cost under "quantity", which are the keys LoadGame
		/// reads back.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			data.Set("GUID", this.statusValue.GUID);
			data.Set("quantity", this.cost);
			return data;
		}

		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				string statusValueGUID = "";
				data.Get("GUID", ref statusValueGUID);
				data.Get("quantity", ref this.cost);
				
				// If no GUID was stored, the current setting stays unchanged while the cost is
				// still read.
				if (statusValueGUID != "")
				{
					this.statusValue = ORK.StatusValues.Get(statusValueGUID);
				}
			}
		}
	}
}
