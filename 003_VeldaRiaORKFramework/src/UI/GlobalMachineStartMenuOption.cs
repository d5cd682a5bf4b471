/*
 * Starts a selected global machine from the start menu with no machine or starting object.
 * Accepted runs Call when closeStartMenu is off and Use runs it when it is on, so each
 * configuration runs it from only one of the two.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Start a global machine start menu option.
	/// </summary>
	[EditorSettingInfo("Global Machine", "A global machine is started (without machine/starting object)." +
		"\nUse a 'Call Start Menu' node to open the start menu again (if it's closed).")]
	public class GlobalMachineStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Close Start Menu", "Close the start menu - the schematic" +
			" will be used after the start menu was closed.\nIf disabled, the" +
			" start menu will stay open, using the schematic immediately.\nUse" +
			" a 'Call Start Menu' node to open the start menu again when closing it.")]
		public bool closeStartMenu = false;
		[EditorHelp("Global Machine", "Select the global machine " +
			"that will be called.", "")]
		public AssetSelection<GlobalMachineAsset> globalMachine = 
			new AssetSelection<GlobalMachineAsset>();
		
		public GlobalMachineStartMenuOption()
		{
		}
		
		public GlobalMachineStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Global Machine";
		}
		
		public override bool Accepted()
		{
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
		/// Nothing is started when no global machine asset is stored; otherwise its settings are
		/// called with three null arguments.
		/// </summary>
		public virtual void Call()
		{
			GlobalMachineAsset globalMachineAsset = this.globalMachine.StoredAsset;
			if (globalMachineAsset != null)
			{
				globalMachineAsset.Settings.Call(null, null, null);
			}
		}
	}
}
