using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Handles the UI related data of a combatant.
	/// </summary>
	public class CombatantUI : IPortraitContent, IStatusChanged
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The last faction.
		/// </summary>
		protected FactionSetting lastFaction = null;

		/// <summary>
		/// The fade information.
		/// </summary>
		protected FadeInfo fadeInfo = null;

		/// <summary>
		/// The fade blink stack.
		/// </summary>
		protected List<FadeInfo> fadeBlinkStack = null;

		/// <summary>
		/// The battle info notifications.
		/// </summary>
		protected NotificationHandler battleInfo;
		/// <summary>
		/// The flying text positions.
		/// </summary>
		protected Dictionary<FlyingTextPositionSettings, FlyingTextPositionIndex
			> flyingTextPositions = null;
		/// <summary>
		/// The portrait prefab wrapper.
		/// </summary>
		protected Dictionary<CombatantPrefabViewPortrait, PrefabViewCombatant
			> portraitPrefabWrapper = null;
		/// <summary>
		/// The reaction portraits.
		/// </summary>
		protected Stack<KeyValuePair<PortraitTypeAsset, float>
			> reactionPortraits = null;
		
		/// <summary>
		/// The HUD instances.
		/// </summary>
		protected List<CombatantObjectHUDInstance> hudInstances = null;
		/// <summary>
		/// The next time of the display check.
		/// </summary>
		protected float lastCheckTime = 0;
		/// <summary>
		/// Trigger the combatant check for redisplay.
		/// </summary>
		protected bool markChange = false;
		/// <summary>
		/// Trigger the combatant inventory check for redisplay.
		/// </summary>
		protected bool markChangeInventory = false;
		/// <summary>
		/// Trigger the combatant shortcuts check for redisplay.
		/// </summary>
		protected bool markChangeShortcuts = false;
		/// <summary>
		/// Trigger the combatant reuse time check for redisplay.
		/// </summary>
		protected bool markChangeReuseTime = false;
		/// <summary>
		/// Trigger the combatant effect time check for redisplay.
		/// </summary>
		protected bool markChangeEffectTime = false;
		/// <summary>
		/// Trigger the combatant reaction portrait check for redisplay.
		/// </summary>
		protected bool markChangeReactionPortrait = false;

		/// <summary>
		/// <c>true</c> the displayed combatant is an enemy of the player.
		/// </summary>
		protected bool isEnemyOfPlayer = false;
		/// <summary>
		/// The display effect index.
		/// </summary>
		protected int effectIndex = 0;
		/// <summary>
		/// The next display change time of the effect.
		/// </summary>
		protected float effectTime = 0f;
		/// <summary>
		/// The current display color of the combatants.
		/// </summary>
		protected Color color = new Color(1f, 1f, 1f, 1f);
		/// <summary>
		/// The portrait index.
		/// </summary>
		protected int portraitIndex = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.CombatantUI"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public CombatantUI(Combatant owner)
		{
			this.owner = owner;
			
			// With random portrait sets the index is chosen once here and never changed by status
			// checks.
			if (owner.Setting.useRandomPortraitSet) {
				this.RandomPortraitIndex();
			}
		}

		/// <summary>
		/// Marks as change.
		/// </summary>
		public void MarkChange()
		{
			this.markChange = true;
		}

		/// <summary>
		/// Marks the inventory as change.
		/// </summary>
		public void MarkChangeInventory()
		{
			this.markChangeInventory = true;
		}

		/// <summary>
		/// Marks the shortcuts as change.
		/// </summary>
		public void MarkChangeShortcuts()
		{
			this.markChangeShortcuts = true;
		}

		/// <summary>
		/// Marks the reuse time as change.
		/// </summary>
		public void MarkChangeReuseTime()
		{
			this.markChangeReuseTime = true;
		}

		/// <summary>
		/// Marks the effect time as change.
		/// </summary>
		public void MarkChangeEffectTime()
		{
			this.markChangeEffectTime = true;
		}

		/// <summary>
		/// Marks the reaction portrait as change.
		/// </summary>
		public void MarkChangeReactonPortrait()
		{
			this.markChangeReactionPortrait = true;
		}

		/// <summary>
		/// Fires the change.
		/// </summary>
		public void FireChanged()
		{
			// Each flag is cleared before its event fires, so a handler that marks the same change
			// again queues it for the next call instead of losing it.
			if (this.markChange) {
				this.markChange = false;
				this.owner.Events.FireUIChanged();
			}
			if (this.markChangeInventory) {
				this.markChangeInventory = false;
				this.owner.Events.FireUIInventoryChanged();
			}
			if (this.markChangeShortcuts) {
				this.markChangeShortcuts = false;
				this.owner.Events.FireShortcutsChanged();
			}
			if (this.markChangeReuseTime) {
				this.markChangeReuseTime = false;
				this.owner.Events.FireReuseTimeChanged();
			}
			if (this.markChangeEffectTime) {
				this.markChangeEffectTime = false;
				this.owner.Events.FireEffectTimeChanged();
			}
			if (this.markChangeReactionPortrait) {
				this.markChangeReactionPortrait = false;
				this.owner.Events.FireReactionPortraitChanged();
			}
		}

		/// <summary>
		/// Checks the displays.
		/// </summary>
		public void Tick()
		{
			// Fade, effect cycling and reaction portrait expiry run every tick, even when the
			// owner has no game object; only the renderer check and HUD ticks need one.
			this.DoFade();
			this.NextEffect();
			this.CheckReactionPortraits();

			if (this.owner.Object.GameObject != null) {
				// A zero time means no check has run yet, so the first tick always checks; after
				// that Check schedules the next run hudCheckTime seconds ahead in real time,
				// unaffected by time scale.
				if (this.lastCheckTime == 0f || this.lastCheckTime <= Time.realtimeSinceStartup) {
					this.Check();
				}

				if (this.hudInstances != null && this.hudInstances.Count > 0) {
					for (int i = 0; i < this.hudInstances.Count; i++) {
						this.hudInstances[i].Tick();
						// A HUD instance that reset itself lost its combatant, so it is bound to
						// the owner again in the same tick.
						if (this.hudInstances[i].IsReset) {
							this.hudInstances[i].SetCombatant(this.owner);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the whole UI stuff for this object.
		/// </summary>
		public void Clear()
		{
			if (this.hudInstances != null) {
				for (int i = 0; i < this.hudInstances.Count; i++) {
					this.hudInstances[i].IsCalled = false;

					this.hudInstances[i].Unregister();
					this.hudInstances[i].Remove();
				}
				this.hudInstances.Clear();
			}
		}

		/// <summary>
		/// Opens the combatant and initialize the displays.
		/// </summary>
		public void Open()
		{
			// The faction is stored before building HUDs so each HUD setting is filtered against
			// the current faction.
			this.lastFaction = this.owner.Group.Faction;

			// clear old objects
			this.Clear();
			// create new objects
			ArrayHelper.GetBlank(ref this.hudInstances);
			for (int i = 0; i < Maki.HUDs.Count; i++) {
				HUDSetting hud = Maki.HUDs.Get(i);
				// Only auto-displayed combatant object HUDs that accept this faction are created.
				if (hud.autoDisplay && hud.settings is CombatantObjectHUDSetting
					&& ((CombatantObjectHUDSetting)hud.settings).CheckFaction(
						this.lastFaction)) {

					CombatantObjectHUDInstance hudInstance
						= (CombatantObjectHUDInstance)hud.CreateInstance();

					hudInstance.SetCombatant(this.owner);

					this.hudInstances.Add(hudInstance);
				}
			}
		}

		/// <summary>
		/// Checks the displays.
		/// </summary>
		public void Check()
		{
			// Runs only when the current renderer is missing, disabled or inactive, to pick
			// another visible renderer from the same root hierarchy.
			if (this.owner.Object.Renderer == null
				|| !this.owner.Object.Renderer.enabled
				|| !this.owner.Object.Renderer.gameObject.activeInHierarchy) { // check for disabled
				
				Renderer[] renderers = this.owner.Object.GameObject.transform.root
					.GetComponentsInChildren<Renderer>(false);

				if (renderers != null) {
					for (int i = 0; i < renderers.Length; i++) {
						// The first enabled, active renderer other than the current one wins; if
						// none qualifies the old renderer is kept.
						if (renderers[i] != null && renderers[i] != this.owner.Object.Renderer 
							&& renderers[i].enabled && renderers[i].gameObject.activeInHierarchy) {
							this.owner.Object.Renderer = renderers[i];
							break;
						}
					}
				}
			}

			// Example: with hudCheckTime 0.5 and a real time of 10, the next check happens at 10.5
			// or later.
			this.lastCheckTime = Time.realtimeSinceStartup + ORK.UISettings.hudCheckTime;
		}

		/// <summary>
		/// Checks the faction of the combatant.
		/// </summary>
		public virtual void CheckFaction()
		{
			// A change of either the group faction or the enemy relation to the active group's
			// leader rebuilds all HUDs.
			bool isEnemy = this.owner.IsEnemy(ORK.Game.ActiveGroup.Leader);
			
			if (this.lastFaction != this.owner.Group.Faction
				|| this.isEnemyOfPlayer != isEnemy) {
				
				this.lastFaction = this.owner.Group.Faction;
				this.isEnemyOfPlayer = isEnemy;
				// The bestiary reference is dropped so it is looked up again for the new relation.
				this.owner.Bestiary = null;

				this.Open();
				this.FireChanged();
			}
		}

		/// <summary>
		/// Sets the next effect for display.
		/// </summary>
		public void NextEffect()
		{
			// Cycling only happens with more than one effect; with one or none the index stays as
			// it is.
			if (this.owner.Status.Effects.Count > 1) {
				this.effectTime -= Time.deltaTime;
				if (this.effectTime <= 0f) {
					this.effectIndex++;
					// The index wraps against the HUD effect count, which can differ from the full
					// effect count checked above.
					if (this.effectIndex >= this.owner.Status.Effects.GetHUDEffectsCount()) {
						this.effectIndex = 0;
					}
					// Example: with hudSETime 2, each shown effect stays for about two seconds of
					// scaled game time before the next one.
					this.effectTime = ORK.UISettings.hudSETime;

					this.FireChanged();
				}
			}
		}

		/// <summary>
		/// Gets the effect index.
		/// </summary>
		/// <value>The index of the effect.</value>
		public int EffectIndex
		{
			get {
				return this.effectIndex;
			}
			set {
				this.effectIndex = value;

				// Values at or past the HUD effect count fall back to 0; negative values are kept
				// unchanged.
				if (this.effectIndex >= this.owner.Status.Effects.GetHUDEffectsCount()) {
					this.effectIndex = 0;
				}
			}
		}

		#region FadeSettings

		/// <summary>
		/// Gets the current fade color.
		/// </summary>
		/// <value>The color.</value>
		public Color Color
		{
			get {
				return this.color;
			}
		}

		/// <summary>
		/// Determines whether this instance is fading.
		/// </summary>
		/// <returns><c>true</c> if this instance is fading; otherwise, <c>false</c>.</returns>
		public bool IsFading()
		{
			return this.fadeInfo != null;
		}

		/// <summary>
		/// Starts the fading.
		/// </summary>
		/// <param name="fadeType">Fade type.</param>
		/// <param name="fadeSettings">Fade settings.</param>
		public void StartFade(FadeType fadeType, FadeColorSettings fadeSettings)
		{
			if (fadeSettings != null) {
				// Only a running blink is kept on the stack; any other running fade is replaced
				// and lost when a new fade starts.
				if (this.fadeInfo != null && FadeType.Blink == this.fadeInfo.fadeType) {
					if (this.fadeBlinkStack == null) {
						this.fadeBlinkStack = new List<FadeInfo
							>();
					}
					this.fadeBlinkStack.Add(this.fadeInfo);
				}
				// Every new fade starts from opaque white, not from the color the previous fade
				// left behind.
				this.color = new Color(1f, 1f, 1f, 1f);
				this.fadeInfo = new FadeInfo(fadeType, fadeSettings, fadeSettings.Create(
					fadeType,
					this.color,
					this.SetColor,
					Maki.Game.GetUnscaledDeltaTime));
			}
		}
		
		/// <summary>
		/// Stops the fading.
		/// </summary>
		public void StopFade()
		{
			if (this.fadeInfo != null) {
				this.fadeInfo.fade.Reset();
				this.fadeInfo = null;
				// Stopping the current fade resumes the most recent interrupted blink, if any.
				this.RestoreBlinkFadeFromStack();
			}
		}

		/// <summary>
		/// Stops the fading and clears the fade stack.
		/// </summary>
		public void ClearFade()
		{
			// Unlike StopFade, no stored blink is resumed here, so the combatant ends with no fade
			// at all.
			if (this.fadeInfo != null) {
				this.fadeInfo.fade.Reset();
				this.fadeInfo = null;
			}
			if (this.fadeBlinkStack != null) {
				this.fadeBlinkStack.Clear();
			}
		}

		/// <summary>
		/// Stops the fading with the given settings.
		/// </summary>
		/// <param name="fadeSettings">The Fade settings.</param>
		public void StopFade(FadeColorSettings fadeSettings)
		{
			// If the given settings belong to the running fade it is stopped and a blink resumes;
			// otherwise every stacked blink with these settings is dropped, without touching the
			// running fade.
			if (this.fadeInfo != null && this.fadeInfo.settings == fadeSettings) {
				this.fadeInfo.fade.Reset();
				this.fadeInfo = null;
				this.RestoreBlinkFadeFromStack();
			} else if (this.fadeBlinkStack != null) {
				// Walks backwards so RemoveAt does not shift entries still to be checked.
				for (int i = this.fadeBlinkStack.Count - 1; i >= 0; i--) {
					if (this.fadeBlinkStack[i].settings == fadeSettings) {
						this.fadeBlinkStack.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Sets the color.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetColor(Color color)
		{
			this.color = color;
		}

		/// <summary>
		/// Does the fade.
		/// </summary>
		protected void DoFade()
		{
			if (this.fadeInfo != null) {
				// A fade that reports it has finished is dropped and the last interrupted blink
				// takes over.
				if (this.fadeInfo.fade.Tick()) {
					this.fadeInfo = null;
					this.RestoreBlinkFadeFromStack();
				}
			}
		}

		/// <summary>
		/// Restores the blink fade from stack.
		/// </summary>
		protected void RestoreBlinkFadeFromStack()
		{
			// restore old fade on stack
			if (this.fadeBlinkStack != null && this.fadeBlinkStack.Count > 0) {
				// The stack is last in, first out: the blink interrupted most recently resumes
				// first.
				var i = this.fadeBlinkStack.Count - 1;
				this.fadeInfo = this.fadeBlinkStack[i];
				this.fadeBlinkStack.RemoveAt(i);
			}
		}
		#endregion
		
		#region PortraitSets

		/// <summary>
		/// Checks the portrait set.
		/// </summary>
		public virtual void CheckUsedPortraitSet()
		{
			// With random portrait sets the index chosen in the constructor stays fixed; otherwise
			// status changes can switch the set.
			if (!this.owner.Setting.useRandomPortraitSet) {
				var newIndex = this.owner.Setting.GetPortraitSetIndex(this.owner);
				if (newIndex != portraitIndex) {
					// Assigned to the field, so no range check is made and cached prefab view
					// portraits are kept.
					this.portraitIndex = newIndex;
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the portrait.
		/// </summary>
		/// <value>The index of the portrait.</value>
		public int PortraitIndex
		{
			get {
				return this.portraitIndex;
			}
			set {
				if (this.portraitIndex != value) {
					this.portraitIndex = value;

					// Out-of-range values fall back to the first set; for example -1 or a value
					// equal to the set count gives 0.
					if (this.portraitIndex < 0 || this.portraitIndex 
						>= this.owner.Setting.portraitSet.Length) {
						this.portraitIndex = 0;
					}

					// clear portraits
					if (this.portraitPrefabWrapper != null) {
						// Cached prefab views belong to the old set and would show its portraits,
						// so they are dropped.
						this.portraitPrefabWrapper.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Random the new portrait set index.
		/// </summary>
		public void RandomPortraitIndex()
		{
			if (this.owner.Setting.portraitSet.Length > 1) {
				// Unity's integer Range excludes the upper bound, so every set index can be chosen
				// and none lies past the end.
				this.PortraitIndex = UnityEngine.Random.Range(0, owner.Setting.portraitSet.Length);
			} else {
				this.PortraitIndex = 0;
			}
		}

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			CombatantPrefabViewPortrait pt = null;
			if (this.portraitIndex >= 0 && this.portraitIndex
				< this.owner.Setting.portraitSet.Length) {
				
				pt = CombatantPrefabViewPortrait.GetPortrait(
					portraitType, this.owner.Setting.portraitSet[this.portraitIndex].portrait);

			}
			// Portraits without a prefab view are returned as they are; prefab views are cached
			// per portrait so each is created once per set.
			if (pt != null && pt.usePrefabView) {
				int index = -1;
				if (this.portraitPrefabWrapper == null) {
					this.portraitPrefabWrapper = new Dictionary<
						CombatantPrefabViewPortrait, PrefabViewCombatant>();
				}
				if (this.portraitPrefabWrapper.ContainsKey(pt)) {
					var p = this.portraitPrefabWrapper[pt];
					// The prefab is set again on every call, also for cached wrappers, so they
					// follow the combatant's current prefab.
					if (pt.CanSetPrefab) {
						p.SetPrefab(this.owner.Setting.GetPrefab(
							this.owner, ref index));
					}
					return p;
				} else {
					var p = new PrefabViewCombatant(this.owner, pt);
					this.portraitPrefabWrapper.Add(
						pt, p);
					if (pt.CanSetPrefab) {
						p.SetPrefab(this.owner.Setting.GetPrefab(
							this.owner, ref index));
					}
					return p;
				}
			} else {
				return pt;
			}
		}
		#endregion

		#region Portrait Reactions

		/// <summary>
		/// Sets the type of the reaction portrait.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="time">Time.</param>
		public virtual void SetReactionPortraitType(PortraitTypeAsset type, float time)
		{
			if (this.reactionPortraits == null) {
				this.reactionPortraits = new Stack<KeyValuePair<
					PortraitTypeAsset, float
					>>();
			}
			this.reactionPortraits.Push(new KeyValuePair<
				PortraitTypeAsset, float
				>(
					type, Time.realtimeSinceStartup + time));

			this.MarkChangeReactonPortrait();
		}

		/// <summary>
		/// Gets the type of the reaction portrait.
		/// </summary>
		/// <returns>The reaction portrait type.</returns>
		public virtual PortraitTypeAsset GetReactionPortraitType()
		{
			PortraitTypeAsset portraitType = null;
			// The most recently pushed reaction wins; with none queued, or a null type, the
			// setting's active reaction portrait is used.
			if (this.reactionPortraits != null && this.reactionPortraits.Count > 0) {
				portraitType = this.reactionPortraits.Peek().Key;
			}
			if (portraitType == null) {
				portraitType = this.owner.Setting.ReactionPortraits.GetActivePortraitType(
					this.owner);
			}
			return portraitType;
		}

		/// <summary>
		/// Gets the reaction portrait.
		/// </summary>
		/// <returns>The reaction portrait.</returns>
		public virtual IPortrait GetReactionPortrait()
		{
			IPortrait portrait = null;
			if (this.reactionPortraits != null && this.reactionPortraits.Count > 0) {
				portrait = this.GetPortrait(this.reactionPortraits.Peek().Key);
			}
			if (portrait == null) {
				portrait = this.owner.Setting.ReactionPortraits.GetActivePortrait(
					this.owner);
			}
			return portrait;
		}

		/// <summary>
		/// Checks the reaction portraits.
		/// </summary>
		public virtual void CheckReactionPortraits()
		{
			if (this.reactionPortraits != null) {
				// Only expired entries at the top are popped; an older entry below an unexpired
				// one waits until the top one expires.
				while (reactionPortraits.Count > 0 && reactionPortraits.Peek().Value <
					Time.realtimeSinceStartup) {

					this.reactionPortraits.Pop();
					this.MarkChangeReactonPortrait();
				}
			}
		}

		#endregion
		#region BattleInfo

		/// <summary>
		/// Gets the current battle info.
		/// </summary>
		/// <value>The battle info.</value>
		public IUIBox BattleInfo {
			get {
				// Null until the first notice is added.
				return this.battleInfo != null ? this.battleInfo.Current : null;
			}
		}

		/// <summary>
		/// Adds battle info box.
		/// </summary>
		/// <param name="box">Box.</param>
		/// <param name="queueType">queue type</param>
		/// <param name="maxDisplayCount">maximal display count</param>
		public virtual void AddBattleInfo(IUIBox box, NotificationQueueType queueType,
			int maxDisplayCount)
		{
			if (this.battleInfo == null) {
				this.battleInfo = new NotificationHandler();
			}
			this.battleInfo.AddNotification(box, queueType, maxDisplayCount);
		}

		/// <summary>
		/// Gets the index of the flying text position.
		/// </summary>
		/// <returns>The flying text position index.</returns>
		/// <param name="settings">Settings.</param>
		public FlyingTextPositionIndex GetFlyingTextPositionIndex(
			FlyingTextPositionSettings settings)
		{
			if (this.flyingTextPositions == null) {
				this.flyingTextPositions = new Dictionary<FlyingTextPositionSettings, 
					FlyingTextPositionIndex>();
			}
			FlyingTextPositionIndex index;
			// One position index per settings object, created on first use and reused afterwards
			// so texts with the same settings share it.
			if (!this.flyingTextPositions.TryGetValue(settings, out index)) {
				index = new FlyingTextPositionIndex();
				this.flyingTextPositions.Add(settings, index);
			}
			return index;
		}
		#endregion

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		public virtual void NotifyStatusChanged()
		{
			this.CheckUsedPortraitSet();
		}

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		/// <param name="combatant">Used combatant.</param>
		/// <param name="id">Basic ID.</param>
		/// <param name="id2">Second ID.</param>
		/// <param name="change">Change Value.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, int id, int id2, float change)
		{
			this.CheckUsedPortraitSet();
		}

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		/// <param name="combatant">Used combatant.</param>
		/// <param name="id">Basic ID.</param>
		/// <param name="id2">Second ID.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, int id, int id2)
		{
			this.CheckUsedPortraitSet();
		}

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		/// <param name="combatant">Used combatant.</param>
		public virtual void NotifyStatusChanged(Combatant combatant)
		{
			this.CheckUsedPortraitSet();
		}

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		/// <param name="combatant">Used combatant.</param>
		/// <param name="statusValue">Status parameter.</param>
		/// <param name="change">Change Value.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, StatusValue statusValue, int change)
		{
			this.CheckUsedPortraitSet();
		}

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		/// <param name="combatant">Used combatant.</param>
		/// <param name="effect">The effect.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, StatusEffect effect)
		{
			this.CheckUsedPortraitSet();
		}

		/// <summary>
		/// Notifies about a status change and checks the used portrait set.
		/// </summary>
		/// <param name="combatant">Used combatant.</param>
		/// <param name="instance">Shortcut instance.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, ClassShortcut instance)
		{
			this.CheckUsedPortraitSet();
		}

		#region FadeInfo

		/// <summary>
		/// Provides methods for fading combatants.
		/// </summary>
		protected class FadeInfo
		{
			/// <summary>
			/// Type of the fade.
			/// </summary>
			public FadeType fadeType;
			/// <summary>
			/// Settings of the fade.
			/// </summary>
			public FadeColorSettings settings;
			/// <summary>
			/// The fade handler.
			/// </summary>
			public FadeColor fade;

			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.CombatantUI.FadeInfo"/> class.
			/// </summary>
			/// <param name="fadeType">Fade type.</param>
			/// <param name="settings">Settings.</param>
			/// <param name="fade">Fade.</param>
			public FadeInfo(FadeType fadeType, FadeColorSettings settings, FadeColor fade)
			{
				this.fadeType = fadeType;
				this.settings = settings;
				this.fade = fade;
			}
		}
		#endregion
	}
}
