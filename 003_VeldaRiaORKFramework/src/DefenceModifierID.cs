using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Represents an ID use by defence modifiers.
	/// </summary>
	public class DefenceModifierID : ISaveData, IContent
	{
		private DefenceModifierSetting setting = null;
		private Combatant owner = null;

		/// <summary>
		/// Notifies when the current id has changed.
		/// </summary>
		public event NotifyCombatantInt2 Changed
		{
			add { this.changedHandler += value; }
			remove { this.changedHandler -= value; }
		}
		private NotifyCombatantInt2 changedHandler = null;
		/// <summary>
		/// Notifies when the current id has changed.
		/// </summary>
		public event Notify SimpleChanged
		{
			add { this.simpleChangedHandler += value; }
			remove { this.simpleChangedHandler -= value; }
		}
		private Notify simpleChangedHandler = null;

		/// <summary>
		/// Current and last current differ only between a change and its notification.
		/// </summary>
		private int baseID = 0;
		private int currentID = 0;
		private int lastCurrentID = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="DefenceModifierID"/> class.
		/// </summary>
		/// <param name="setting">The modifier ID setting.</param>
		public DefenceModifierID(DefenceModifierSetting setting, Combatant o)
		{
			this.setting = setting;
			this.owner = o;
		}

		/// <summary>
		/// Gets the modifier ID setting.
		/// </summary>
		/// <value>The modifier ID setting.</value>
		public DefenceModifierSetting Setting
		{
			get
			{
				return this.setting;
			}
		}

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		public virtual Combatant Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Inits the id to the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		public void InitID(int id)
		{
			this.baseID = id;
			this.currentID = id;
			this.lastCurrentID = id;
		}

		/// <summary>
		/// Sets the IDs without notifying.
		/// </summary>
		/// <param name="baseID">The base id.</param>
		/// <param name="currentID">The current id.</param>
		public void Set(int baseID, int currentID)
		{
			// Last current equals current, so a later notify sees no change.
			this.baseID = baseID;
			this.currentID = currentID;
			this.lastCurrentID = currentID;
		}

		/// <summary>
		/// Gets the id of the defence modifier.
		/// </summary>
		/// <value>The modifier id.</value>
		public virtual int ID
		{
			get
			{
				return this.setting.ID;
			}
		}
		
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName ()
		{
			return this.setting.GetName ();
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName ()
		{
			return this.setting.GetShortName ();
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription ()
		{
			return this.setting.GetDescription ();
		}
		
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite ()
		{
			return this.setting.GetIconSprite ();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture ()
		{
			return this.setting.GetIconTexture ();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The text code.</returns>
		public virtual string GetIconTextCode ()
		{
			return this.setting.GetIconTextCode ();
		}
		
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent (string contentKey)
		{
			return this.setting.GetCustomContent (contentKey);
		}

		/// <summary>
		/// Notify that the id has been changed.
		/// </summary>
		private void Notify ()
		{
			// Events and the owner notice only fire when the current id differs from the last
			// notified one.
			if (this.currentID != this.lastCurrentID)
			{
				if (this.changedHandler != null)
				{
					this.changedHandler(this.owner, this.setting.ID, this.currentID);
				}
				if (this.simpleChangedHandler != null)
				{
					this.simpleChangedHandler();
				}

				this.owner.FireChanged();

				// Synced after the handlers run, so they can't trigger a second notice for the
				// same change.
				this.lastCurrentID = this.currentID;
			}
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <returns>The id.</returns>
		public int GetID()
		{
			return this.currentID;
		}

		/// <summary>
		/// Gets the base id.
		/// </summary>
		/// <returns>The base id.</returns>
		public int GetBaseID()
		{
			return this.baseID;
		}

		/// <summary>
		/// Gets the preview id.
		/// </summary>
		/// <returns>The preview id.</returns>
		public int GetPreviewID()
		{
			if (this.owner.Status.PreviewAvailable == true)
			{
				// The preview array is indexed by this modifier's setting id.
				return this.owner.Status.Preview.defenceModifierID[this.setting.ID];
			}
			else
			{
				return this.currentID;
			}
		}

		/// <summary>
		/// Sets the id.
		/// </summary>
		/// <param name="id">The new id.</param>
		public void SetID(int id)
		{
			this.currentID = id;
			this.Notify();
		}

		/// <summary>
		/// Resets the id to the base.
		/// </summary>
		public void ResetID()
		{
			// Sets current back to base without notifying; last current stays as before, so the
			// next SetID or SetBaseID reports the difference.
			this.currentID = this.baseID;
		}

		/// <summary>
		/// Sets the base id.
		/// </summary>
		/// <param name="id">The new id.</param>
		public void SetBaseID(int id)
		{
			this.baseID = id;
			// Only the current id is compared, so changing the base id alone raises no events.
			this.Notify();
		}

		#region Save + Load

		/// <summary>
		/// Saves the game.
		/// </summary>
		/// <returns>The game.</returns>
		public DataObject SaveGame()
		{
			DataObject dataObject = new DataObject();
			dataObject.Set("b", this.baseID);
			dataObject.Set("c", this.currentID);
			dataObject.Set("l", this.lastCurrentID);
			
			return dataObject;
		}

		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get ("b", ref this.baseID);
				data.Get ("c", ref this.currentID);
				data.Get ("l", ref this.lastCurrentID);
			}
		}
		#endregion
	}
}
