/*
 * Runs user-defined behaviour from a start menu entry. It either passes a text to a plugin asset's
 * Call, or invokes a configured method statically or on components found in the scene. Accepted
 * and Use both depend on closeStartMenu, so each configuration runs Call from exactly one of them.
 * In the component path, the first component whose method call reports success ends the search.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom start menu option.
	/// </summary>
	[EditorSettingInfo("Custom", "Calls a plugin or uses " +
		"reflection to use custom functionality.")]
	public class CustomStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Plugin", "Select the plugin that will be called.", ""), 
			EditorCondition("usePlugin", true), EditorAutoInit]
		public AssetSelection<PluginAsset> plugin;
		[EditorHelp("Close Start Menu", "Close the start menu - " +
			"the custom functionality will be used after the start menu " +
			"was closed.\nIf disabled, the start menu will stay open, using " +
			"the custom functionality immediately.\nYou can open the" +
			" start menu using 'ORK.StartMenu.menu.Show()' from your custom" +
			" script.")]
		public bool closeStartMenu = false;
		
		[EditorHelp("Use Plugin", "The 'Call' function of a plugin will be called.\n" +
			"If disabled, a function of a selected game object's component" +
			" can be called.")]
		public bool usePlugin = false;
		[EditorHelp("Call Information", "The information text that " +
			"will be passed to the plugin's 'Call' function.\n" +
			"You can use this text to trigger different things in" +
			" the plugin.")]
		public StringValue<GameObjectSelection> pluginInfo = new StringValue<GameObjectSelection>(); 
		[EditorHelp("Is Static", "The called function is a static function of a class.\n" +
			"It doesn't require a component attached to a game object."), EditorElseCondition]
		public bool isStatic = false;
		public CallFunction<GameObjectSelection> method = new CallFunction<GameObjectSelection>();
		[EditorSeparator, EditorTitleLabel("Find Object Settings"), 
			EditorCondition("isStatic", false), EditorEndCondition(2)]
		public FindObjectSetting findObject = new FindObjectSetting();
		
		public CustomStartMenuOption()
		{
		}
		
		public CustomStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Custom";
		}
		
		public override bool Accepted()
		{
			// Accepted returns closeStartMenu; when that is false, Call must run here because Use
			// skips it in that case.
			if (!this.closeStartMenu)
			{
				this.Call();
			}
			return (this.closeStartMenu);
		}
		
		public override void Use()
		{
			if (this.closeStartMenu)
			{
				this.Call();
			}
		}

		/// <summary>
		/// When usePlugin is set, nothing happens if no plugin asset is stored. The static path
		/// passes a null target and returns before any object search.
		/// </summary>
		public virtual void Call()
		{
			if (this.usePlugin)
			{
				if (this.plugin.StoredAsset != null)
				{
					this.plugin.StoredAsset.Settings.settings.Call(
	                    this.pluginInfo.GetValue(new DataCall()));
				}
			}
			else
			{
				if (this.isStatic)
				{
					this.method.Call(null, new DataCall(), true);
					return;
				}
				// The search is given Vector3.zero as its position and a fresh DataCall, and null
				// entries in the result are skipped.
				List<GameObject> gameObject = this.findObject.Find(Vector3.zero, 
				                                                   new DataCall());
	            for (int i = 0; i < gameObject.Count; i++)
	            {
	                if (gameObject[i] != null)
	                {
	                    Component component = ComponentHelper.Get(gameObject[i], 
	                                                              this.method.className);
	                    // Stopping needs both a found component and a true result from Call. If
	                    // the second of three objects succeeds, the third is never tried; if none
	                    // succeed, the loop simply ends.
	                    if (component != null && this.method.Call(component, 
	                                                              new DataCall(), false))
	                    {
	                        return;
	                    }
	                }
				}
			}
		}
	}
}
