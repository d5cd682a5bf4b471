namespace VeldaRia.ORKFramework.UI
{
	using UnityEngine;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	
	/// <summary>
	/// Unity UI combatant HUD settings..
	/// </summary>
	public class UnityUICombatantHUDSettings : BaseUICombatantHUDSettings
	{	
		// create HUD used by HUDSetting
		/// Creates its HUD with the passed HUD setting.
		/// Should be overwritten by the HUD type settings.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// The HUD is built from the prefab and layer as currently stored, read at creation
			// time. A change to either field affects only HUDs created afterwards.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// The parent must be a Transform. Any other object, or null, reaches the helper as a
			// null parent because of the "as" cast.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	
	/// <summary>
	/// Unity UI combatant object HUD settings..
	/// </summary>
	public class UnityUICombatantObjectHUDSettings : BaseUICombatantObjectHUDSettings
	{
		// create HUD used by HUDSetting
		/// Creates its HUD with the passed HUD setting.
		/// Should be overwritten by the HUD type settings.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// Identical to the combatant HUD: prefab and layer are read when the HUD is created.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// A parent that is not a Transform is passed on as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	
	/// <summary>
	/// Unity UI latest turn HUD settings..
	/// </summary>
	public class UnityUILatestTurnHUDSettings : BaseUILatestTurnHUDSettings
	{
		// create HUD used by HUDSetting
		/// Creates its HUD with the passed HUD setting.
		/// Should be overwritten by the HUD type settings.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// Identical to the combatant HUD: prefab and layer are read when the HUD is created.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// A parent that is not a Transform is passed on as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	
	/// <summary>
	/// Unity UI object HUD settings..
	/// </summary>
	public class UnityUIObjectHUDSettings : BaseUIObjectHUDSettings
	{		
		// create HUD used by HUDSetting
		/// Creates its HUD with the passed HUD setting.
		/// Should be overwritten by the HUD type settings.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// Identical to the combatant HUD: prefab and layer are read when the HUD is created.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// A parent that is not a Transform is passed on as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}

	/// <summary>
	/// Unity UI quest HUD settings..
	/// </summary>
	public class UnityUIQuestHUDSettings : BaseUIQuestHUDSettings
	{	
		// create HUD used by HUDSetting
		/// Creates its HUD with the passed HUD setting.
		/// Should be overwritten by the HUD type settings.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// Identical to the combatant HUD: prefab and layer are read when the HUD is created.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// A parent that is not a Transform is passed on as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}

	/// <summary>
	/// Timebar HUD settings.
	/// </summary>
	public class UnityUITimebarHUDSettings : BaseUITimebarHUDSettings
	{
		// create HUD used in HUDSetting
		/// <summary>
		/// Creates its HUD with the passed HUD setting.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// The prefab is expected to carry the timebar component that supplies the marker
			// positions. Prefab and layer are read when the HUD is created.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// A parent that is not a Transform is passed on as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}

	/// <summary>
	/// Unity UI turn order HUD settings..
	/// </summary>
	public class UnityUITurnOrderHUDSettings : BaseUITurnOrderHUDSettings
	{		
		// create HUD used by HUDSetting
		/// Creates its HUD with the passed HUD setting.
		/// Should be overwritten by the HUD type settings.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">HUD setting data.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// Identical to the combatant HUD: prefab and layer are read when the HUD is created.
			return(UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset, this.layer.StoredAsset));
		}
		
		/// Creates the IHUD using the passed extra parent.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Extra paramter parent.</param>
		public override object CreateHUD(object parent)
		{
			// A parent that is not a Transform is passed on as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
		
		/// UI layer - Prefab
		/// HUD prefab - Prefab
		/// <summary>
		/// UI layer of this HUD.
		/// </summary>
		[EditorFoldout("Unity UI",
			"HUD settings for Unity UI system.", "")]
		[EditorHelp("UI Layer", "Select the UI layer of this HUD.\n" +
		            "You can use layers to organize displaying your dialogues, HUDs and other on-screen messages.\n" +
		            "Higher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\n" +
		            "E.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The prefab with the HUD.
		/// </summary>
		[EditorEndFoldout]
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	
	#region slot
	/// <summary>
	/// Unity UI shortcut settings..
	/// </summary>
	public class UnityUIShortcutSettings : BaseUIShortcutSettings
	{
		// get the UI object fo the shortcut
		/// <summary>
		/// Get the UI object.
		/// </summary>
		/// <returns>The UI object.</returns>
		public override object Get()
		{
			// This returns the prefab asset itself, not an instance. Callers create instances from
			// it.
			return(this.prefab.StoredAsset);
		}
		
		/// Prefab - Prefab
		/// <summary>
		/// The shortcut prefab.
		/// </summary>
		[EditorHelp("UI Prefab", "Select the UI prefab used to create the shortcut in UIs.\n" +
		            "Requires a 'HUD Content Provider' component on the prefab's root.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	
	/// <summary>
	/// Unity UI status effect settings..
	/// </summary>
	public class UnityUIStatusEffectSettings : BaseUIStatusEffectSettings
	{			
		// get the UI object fo the status effect
		/// <summary>
		/// Get the UI object.
		/// </summary>
		/// <returns>The UI object.</returns>
		public override object Get()
		{
			// This returns the prefab asset itself, not an instance. Callers create instances from
			// it.
			return(this.prefab.StoredAsset);
		}
		
		/// Prefab - Prefab
		/// <summary>
		/// The status effect prefab.
		/// </summary>
		[EditorHelp("UI Prefab", "Select the UI prefab used to create the status effect in UIs.\n" +
		            "Requires a 'HUD Content Provider' component on the prefab's root.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	
	/// <summary>
	/// Unity UI status value settings..
	/// </summary>
	public class UnityUIStatusValueSettings : BaseUIStatusValueSettings
	{	
		// get the UI object fo the status value
		/// <summary>
		/// Get the UI object.
		/// </summary>
		/// <returns>The UI object.</returns>
		public override object Get()
		{
			// This returns the prefab asset itself, not an instance. Callers create instances from
			// it.
			return(this.prefab.StoredAsset);
		}
		
		/// Prefab - Prefab
		/// <summary>
		/// The status value prefab.
		/// </summary>
		[EditorHelp("UI Prefab", "Select the UI prefab used to create the status value in UIs.\n" +
		            "Requires a 'HUD Content Provider' component on the prefab's root.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
	}
	#endregion
}
