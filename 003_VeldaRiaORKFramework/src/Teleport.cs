/*
 * Holds the settings of one teleport: an area type that groups teleports, one or more target
 * scenes, availability conditions, an optional own screen fade and portraits. Available checks the
 * conditions against the active group's leader. Use starts the scene change: it creates a
 * SceneChanger on a new game object, picks a target and copies the screen fade settings. Both
 * methods read ORK.Game.ActiveGroup.Leader, so an active group with a leader is needed.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework
{
	#region Text Codes
	
	[TextCode(typeof(TeleportAsset), "Teleport", "<teleport.",
	          new string[] { "<teleport.name=", "<teleport.shortname=", "<teleport.description=", "<teleport.icon=", "<teleport.custom guid=\"",
	          "<teleport.type.name=", "<teleport.type.shortname=", "<teleport.type.description=", "<teleport.type.icon=", "<teleport.type.custom guid=\"" },
	          new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content",
	          "Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content" })]

	#endregion
	#region editor language export
	[EditorLanguageExportAttribute("Teleport")]
	#endregion
	public class Teleport : BaseLanguageDataWithSubType<AreaTypeAsset, AreaType>, IPortraitContent
	{
		#region Fields


		#region editor
		// Use passes these settings to the scene changer together with ownScreenFade.
		[EditorEndFoldout]
		[EditorCondition("ownScreenFade", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		#endregion
		public ScreenFadeSettings screenFade;
		#region editor
		// Teleports use the same area types as areas. TypeAsset reads this selection.
		[EditorHelp("Area Type", "Select the area type of this teleport.\nArea types are used to separate different teleports in menus.", "")]
		[EditorFoldout("Teleport Settings", "The teleport settings handle where the player group will be spawned at.", "")]
		#endregion
		public AssetSelection<AreaTypeAsset> type = new AssetSelection<AreaTypeAsset>();
		#region editor
		// Starts with one target. Use picks one entry at random, so the array needs at least one
		// entry.
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorArray("Add Target Scene", "Adds a target scene to this teleport.\nIf a teleport has more than one target scene, one of the scenes is chosen at random.",
			"", "Remove", "Removes the target scene.", "",
			noRemoveCount = 1, isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[]
			{ "Target Scene", "Define the scene and position where to teleport to.", "" })]
		#endregion
		public SceneTarget<GameObjectSelection>[] target = new SceneTarget<GameObjectSelection>[] {
			new SceneTarget<GameObjectSelection>()
		};
		#region editor
		// Available checks these conditions with the active group's leader. The help text says
		// only teleports that pass them are listed in teleport choices.
		[EditorFoldout("Availability Conditions",
		           "A teleports availability can depend on valid conditions, e.g. the player's combatant status or variable conditions.\nThe conditions defined must be valid to list the teleport in teleport choice dialogues.\nUses the player combatant for the checks.", "")]
		[EditorEndFoldout]
		#endregion
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		#region editor
		[EditorHelp("Own Screen Fade", "Use different screen fade settings when loading the scene.\nIf disabled, it'll use the default screen fade settings defined in the game settings.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this teleport.", "",
			new string[] { "Screen Fade Settings", "Optionally use a different screen fading when loading the scene.", "" })]
		#endregion
		public bool ownScreenFade = false;
		#region editor
		[EditorFoldout("Portraits", "The teleport can display a portrait in menus when it's selected.", "")]
		[EditorEndFoldout(2)]
		[EditorArray("Add Portrait", "Adds a portrait.",
			"", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[]
			{ "Portrait", "Define the portrait that will be used.", "" })]
		#endregion
		public PortraitWithType[] portrait = new PortraitWithType[0];
		#endregion
		
		#region Constructors
		
		public Teleport() {}
		public Teleport(string name) : base(name) {}
		
		#endregion
		
		// Creates a new game object with a SceneChanger, sets its target, copies the screen fade
		// choice and starts the interaction with a null argument.
		public void Use()
		{
			SceneChanger sceneChanger = new GameObject().AddComponent<SceneChanger>();
			if (sceneChanger != null)
			{
				// The chosen target is created with the active leader's Call, so a leader must
				// exist when Use runs.
				sceneChanger.Target = target[UnityWrapper.Range(0, this.target.Length)].Create(ORK.Game.ActiveGroup.Leader.Call);
				sceneChanger.settings.ownScreenFade = this.ownScreenFade;
				sceneChanger.settings.screenFade = this.screenFade;
				sceneChanger.StartInteraction(null);
			}
		}
		
		// Runs the condition check for the active group's leader on every call; no result is kept.
		public bool Available()
		{
			return this.conditions.Check(ORK.Game.ActiveGroup.Leader);
		}
		
		public override AreaTypeAsset TypeAsset
		{
			get { return this.type.StoredAsset; }
		}
		
		// Looks up the portrait for the given portrait type among this teleport's portraits.
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
	}
}
