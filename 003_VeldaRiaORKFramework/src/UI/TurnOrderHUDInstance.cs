using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The turn order hud instance used.
	/// </summary>
	public class TurnOrderHUDInstance : VeldaRia.Makinom.UI.HUDInstance, IHUDDrop
	{
		/// <summary>
		/// The settings.
		/// </summary>
		protected TurnOrderHUDSetting typeSettings;

		/// <summary>
		/// The hud layout.
		/// </summary>
		protected UIBaseLayout layout;

		/// <summary>
		/// The temporary order.
		/// </summary>
		protected List<Combatant> tmpOrder = new List<Combatant> ();

		/// <summary>
		/// The hud list.
		/// </summary>
		protected List<IHUD> hudList = new List<IHUD> ();

		/// <summary>
		/// The closing hud.
		/// </summary>
		protected List<IHUD> closingList = new List<IHUD> ();
		
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public TurnOrderHUDInstance (HUDSetting settings, TurnOrderHUDSetting typeSettings)
		{
			// Only the setting objects are kept here; the box layout is resolved once from the
			// type settings and shared by every box this instance creates.
			this.settings = settings;
			this.typeSettings = typeSettings;
			this.layout = this.typeSettings.layout.GetLayout ();
			
			// Marked as called up front, so the visibility checks can show this HUD without any
			// other trigger.
			this.isCalled = true;
			
			// Subscribes at once so the first battle HUD update or preview change fills the turn
			// order.
			this.Register ();
		}

		/// <summary>
		/// Gets the cursor over.
		/// </summary>
		public override IUIBase GetCursorOver ()
		{
			// Returns the first box under the cursor in turn order; null if the list is empty or
			// none is hovered.
			for (int i = 0; i < this.hudList.Count; ++i) {
				if (this.hudList [i].IsCursorOver) {
					return this.hudList [i];
				}
			}
			return null;
		}

		/// <summary>
		/// Creates the HUD.
		/// </summary>
		/// <returns>The HUD.</returns>
		protected virtual IHUD CreateHUD (object user)
		{
			IHUD hud = this.typeSettings.CreateHUD (this.settings) as IHUD;
			if (hud != null) {
				hud.Layout = this.layout;
				
				// With a user the input ID is resolved for that user; with null the parameterless
				// overload is used instead.
				hud.Init (user, user != null ? this.settings.inputID.GetInputID (user, user) : this.settings.inputID.GetInputID ());
				
				// A box made while the HUD is already open is opened at once; otherwise Open opens
				// it later.
				if (this.isOpen) {
					hud.Open ();
				}
			}
			return hud;
		}

		/// <summary>
		/// Register this instance.
		/// </summary>
		public override void Register ()
		{
			// The flag guards against adding the handler twice, which would update the turn order
			// twice per event.
			if (!this.isRegistered) {
				this.isRegistered = true;

				ORK.Battle.UpdateHUD += this.UpdateTurnOrder;

				// The preview handler is only attached when previews are allowed, and Unregister
				// checks the same setting, so changing allowPreview while registered leaves the
				// two out of step.
				if (this.typeSettings.allowPreview) {
					ORK.Game.Previews.PreviewChanged += this.UpdateTurnOrder;
				}
			}
		}

		/// <summary>
		/// Unregister this instance.
		/// </summary>
		public override void Unregister ()
		{
			if (this.isRegistered) {
				this.isRegistered = false;

				ORK.Battle.UpdateHUD -= this.UpdateTurnOrder;

				if (this.typeSettings.allowPreview) {
					ORK.Game.Previews.PreviewChanged -= this.UpdateTurnOrder;
				}
			}
		}

		/// <summary>
		/// Updates the turn order.
		/// </summary>
		public virtual void UpdateTurnOrder ()
		{
			// Outside a running turn-based battle the boxes are left as they are.
			if (ORK.Battle.IsTurnBased () && ORK.Battle.IsBattleRunning ()) {
				this.tmpOrder.Clear ();
				// With a limit, the offset is added to the requested count so that the limit still
				// applies after the first startOffset entries are dropped, e.g. offset 2 and limit
				// 5 requests 7 and shows 5; -1 requests the full order.
				ORK.Battle.System.settings.GetTurnOrder (
					ref this.tmpOrder,
					this.typeSettings.addSelectingCombatant,
					this.typeSettings.addFinishedCombatants,
					(this.typeSettings.limitTurnOrder ? this.typeSettings.startOffset + this.typeSettings.turnOrderLimit : -1),
					this.typeSettings.allowPreview);

				if (this.typeSettings.startOffset > 0) {
					// If the offset reaches or passes the order length nothing is left, which is
					// handled here because RemoveRange would throw.
					if (this.typeSettings.startOffset >= this.tmpOrder.Count) {
						this.tmpOrder.Clear ();
					} else {
						this.tmpOrder.RemoveRange (0, this.typeSettings.startOffset);
					}
				}

				// Reversing happens after the offset is cut, so the offset always counts from the
				// front of the real order.
				if (this.typeSettings.invertGroup) {
					this.tmpOrder.Reverse ();
				}

				this.SetCombatants (this.tmpOrder);
				// The list is a reused buffer, so it is emptied again once the boxes have been
				// set.
				this.tmpOrder.Clear ();
			}
		}

		/// <summary>
		/// Sets the combatant list.
		/// </summary>
		/// <param name="list">List.</param>
		public virtual void SetCombatants (List<Combatant> list)
		{
			// An empty order closes and drops every box; the closing list is not touched in this
			// branch.
			if (list.Count == 0) {
				for (int i = 0; i < this.hudList.Count; ++i) {
					this.hudList [i].SetRemoveAfterClose ();
					
					if (this.isOpen) {
						this.hudList [i].Close ();
					}
					
					// i-- keeps the index on the same slot after RemoveAt, so every box is
					// visited.
					this.hudList.RemoveAt (i--);
				}
			} else {
				//Searching for removed closing huds
				for (int i = 0; i < this.closingList.Count; ++i) {
					if (this.closingList [i] == null) {
						this.closingList.RemoveAt (i--);
					} else if (UIBoxState.Remove == this.closingList [i].State) {
						this.closingList.RemoveAt (i--);
					}
				}
				
				//first is different
				if (list.Count > 0 && this.hudList.Count > 0 && this.hudList [0].User != list [0]) {
					this.hudList [0].SetRemoveAfterClose ();
					
					if (this.isOpen) {
						this.hudList [0].Close ();
					}
					this.closingList.Add (this.hudList [0]);
					this.hudList.RemoveAt (0);
				}
				
				// Invariant after step i: hudList[0..i] matches list[0..i]; the search starts at i
				// because earlier slots are already placed.
				for (int i = 0; i < list.Count; ++i) {
					//search for the unit user
					IHUD hud = null;
					bool created = false;
					for (int ii = i; ii < this.hudList.Count; ++ii) {
						if (this.hudList [ii].User == list [i]) {
							hud = this.hudList [ii];

							if (this.isOpen && !hud.IsOpen) {
								hud.Layout = this.layout;
								hud.Open ();
							}

							// A box found further down is taken out here, and the created flag
							// makes it be inserted again at index i.
							if (i != ii) {
								this.hudList.RemoveAt (ii);
								created = true;
							}
							
							break;
						}
					}
					
					//create hud
					if (hud == null) {
						hud = this.CreateHUD (list [i]);
						created = true;
					}
					
					//insert existing hud
					if (hud != null) {
						if (created) {
							this.hudList.Insert (i, hud);
						}
					
						// The user is only set when it differs, which is the case for a box that
						// was just created.
						if (hud.User != list [i]) {
							hud.User = list [i];
						}
						
						//reorder (when layouting full)
						//set offset (single hull mode)
						if (this.layout != null) {
							// Boxes that are still closing sit ahead in the layout, so the
							// position is moved past them; e.g. one closing box puts turn 0 at
							// slot 1.
							this.layout.Reorder (hud, i + this.closingList.Count);
						} else {
							// Without a layout each box is offset from the box before it, so these
							// have to be placed in turn order.
							this.typeSettings.layout.SetBoxOffset (
								i, hud, (i > 0) ? this.hudList [i - 1] : null);
						}
					}
				}
				//remove not used huds
				if (list.Count < this.hudList.Count) {
					// Goes from the end so RemoveAt never shifts boxes that have not been visited
					// yet.
					for (int i = this.hudList.Count - 1; i > list.Count - 1; --i) {
						this.hudList [i].SetRemoveAfterClose ();
						if (this.isOpen) {
							this.hudList [i].Close ();
						}
						this.hudList.RemoveAt (i);
					}
				}	
				// Layout is refreshed once after all reordering instead of once for each box.
				if (this.layout != null) {
					this.layout.ContentChanged ();
				}
			}
		}

		/// <summary>
		/// Called when something is dropped on a HUD.
		/// </summary>
		/// <returns><c>true</c>, if the drop was handled, otherwise <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DropReceived (IHUD origin, DragInfo drag)
		{
			// Only drops on one of this instance's own boxes are passed on, using the fighter
			// shown in that box as the target.
			if (this.typeSettings.enableDrop && drag.Origin != null) {
				for (int i = 0; i < this.hudList.Count; ++i) {
					if (this.hudList [i] == origin) {
						return drag.Origin.DroppedOnObject (
							this.hudList [i].User, 
							drag);
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Tests if hud can be visible.
		/// </summary>
		/// <returns><c>true</c>, if visibility was met, <c>false</c> otherwise.</returns>
		protected override bool IsVisible ()
		{
			// Every clause must hold; the variable check runs against this HUD's call.
			return Maki.Game.Running && ORK.Battle.IsTurnBased () && ORK.Battle.IsBattleRunning () && 
					this.typeSettings.gameState.Check () && this.typeSettings.variableCondition.CheckVariables (this.call);
		}
		
		/// <summary>
		/// Passes the time steping (update) while hud is visible.
		/// </summary>
		protected override void TickVisible ()
		{
			// The tint is copied from the fighter on every visible tick, so colour changes show
			// without any event.
			for (int i = 0; i < this.hudList.Count; ++i) {
				Combatant combatant = this.hudList [i].User as Combatant;
				if (combatant != null) {
					this.hudList [i].TintColor = combatant.UI.Color;
				}
			}
		}

		/// <summary>
		/// Open this instance.
		/// </summary>
		protected override void Open ()
		{
			// Layout is assigned again before opening, since boxes may have been created before
			// the layout applied.
			for (int i = 0; i < this.hudList.Count; ++i) {
				this.hudList [i].Layout = this.layout;
				this.hudList [i].Open ();
				
				//set offset (single hull mode)
				if (this.layout == null) {
					this.typeSettings.layout.SetBoxOffset (
						i, this.hudList [i], (i > 0) ? this.hudList [i - 1] : null);
				}
			}
		}

		/// <summary>
		/// Close this instance.
		/// </summary>
		protected override void Close ()
		{
			// Boxes are not pooled: closing removes them all, and the next update rebuilds them
			// through CreateHUD.
			for (int i = 0; i < this.hudList.Count; ++i) {
				this.hudList [i].SetRemoveAfterClose ();
				this.hudList [i].Close ();
			}
			this.hudList.Clear ();
		}
		
		/// <summary>
		/// Gets the HUD.
		/// </summary>
		/// <returns>The HUD.</returns>
		public override IUIBase GetHUD ()
		{
			// Gives the box of the next fighter to act, or null when the order is empty.
			return this.hudList.Count > 0 ? this.hudList [0] : null;
		}
		
		/// <summary>
		/// Gets all HUDs.
		/// </summary>
		/// <returns>The HUDs.</returns>
		public override List<IUIBase> GetHUDs ()
		{
			// Returns a new list, so a caller changing it does not alter hudList.
			List<IUIBase> list = new List<IUIBase> ();
			list.AddRange (this.hudList);
			return list;
		}
	}
}
