/*
 * Applies a status value upgrade to a combatant when a research item finishes, and supplies that
 * status value's name, icons and texts for display. On completion the change amount is worked out
 * for the combatant and cut to an int. It goes either to the class that learned the research tree
 * or to the combatant's own status value, and an optional schematic plays afterwards. The name,
 * short name and description getters can take override text, where '<change>' becomes the
 * formatted change amount. GetPreview adds the same amount to a status preview. With no status
 * value asset selected, the ID is -1, the quantity text is empty and the type content is null.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Research item using a status value.
	/// </summary>
	[EditorSettingInfo("Status Value", "Gives a status value upgrade to the user.")]
	public class StatusValueResearchItem : BaseResearchItem
	{
		/// <summary>
		/// Status value to be upgraded.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that can be upgraded.", "")]
		[EditorFoldout("Status Value Settings", "Define the status value that will receive an upgrade.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// Change value added to the status value.
		/// </summary>
		[EditorHelp("Change", "Define the value added to the status value.", "")]
		public FloatValue<GameObjectSelection> change = new FloatValue<GameObjectSelection>(1);
		
		/// <summary>
		/// Determines whether the status value will be upgraded
		/// by the owner classes.
		/// </summary>
		[EditorHelp("Upgrade Class",
			"The status value upgrade is added to the class the research tree was added by.\n" +
			"If the research tree wasn't added by a class (or the class is no longer added to the combatant), the combatant's status value will be upgraded.")]
		[EditorSeparator]
		public bool upgradeClass;
		
		/// <summary>
		/// Determines whether the flying text is show.
		/// </summary>
		[EditorHelp("Show Flying Text",
			"The status value's change flying text will be displayed (if defined).", "")]
		public bool showFlyingText = true;
		/// <summary>
		/// Determines whether the console is show.
		/// </summary>
		[EditorHelp("Show Console", "The changes will be displayed in the console.", "")]
		[EditorEndFoldout]
		public bool showConsole = true;
		
		/// <summary>
		/// Read only by the name, icon and custom content getters. The '&lt;change&gt;' swap
		/// happens only in the name, short name and description getters, and only when the matching
		/// own flag is set.
		/// </summary>
		[EditorFoldout("Override Content",
			"Optionally override the name, description or icon of the researched status value.\n" +
			"You can use the '<change>' text code to show the status value change.", "", initialState = false)]
		[EditorLabel("<change> = status value change")]
		[EditorEndFoldout]
		public OverrideLanguageContent overrideContent = new OverrideLanguageContent();
		

		/// <summary>
		/// Initializes the research item instance.
		/// </summary>
		public StatusValueResearchItem()
		{
		}
		
		/// <summary>
		/// Returns this instance as string.
		/// </summary>
		public override string ToString()
		{
			// Joins the selection and the change through their own string conversions.
			return this.status + " + " + this.change;
		}
		
		/// <summary>
		/// Sets the values for this instance from the given <see cref="Makinom.DataObject"/>.
		/// </summary>
		/// <param name="data">Data with the new values</param>
		public override void SetData(DataObject data)
		{
			// The base data is applied first, so the integer check below can overwrite the change
			// field.
			base.SetData(data);
			
			// Only an int stored under "change" is handled here. It replaces the field with a
			// constant value, so a stored 5 becomes a FloatValue of 5.
			if(data.Contains<int>("change"))
			{
				int change = 0;
				data.Get("change", ref change);
				this.change = new FloatValue<GameObjectSelection>(change);
			}
		}
		
#region IResearchItemCore
		
		/// <summary>
		/// Does nothing at all, not even play the schematic, when no status value asset is
		/// selected.
		/// </summary>
		public override void ResearchFinished(ResearchItem researchItem,
			Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			if(this.status.StoredAsset != null)
			{
				// The cast truncates toward zero, so a change of 2.7 gives 2 and -1.5 gives -1.
				int change = (int)this.change.GetValue(combatant.Call);
				
				// The class lookup runs only when upgradeClass is set. If it returns null, control
				// falls through to the combatant's own status value.
				ClassShortcut classInstance = (this.upgradeClass
					? researchItem.ResearchTree.GetLearnedByClassInstance() : null);
				if(classInstance != null)
				{
					// The bonus is keyed by the status value's ID. showFlyingText and showConsole
					// are not passed on this path.
					classInstance.AddStatusValueBonus(
						this.status.StoredAsset.Settings.ID, change);
				}
				else
				{
					// The base value and the current value are raised by the same amount, so a
					// change of 3 lifts both by 3. The flying text and console flags go only to
					// the second call.
					StatusValue value = combatant.Status.Get(this.status.StoredAsset.Settings);
					value.AddBaseValueAccess(change);
					value.AddValueAccess(change, false, false, false, false, false,
						this.showFlyingText, this.showConsole, null);
				}
				// Runs after either branch, so the combatant's status is flagged whether the class
				// bonus or the combatant's own status value changed.
				combatant.Status.MarkResetStatus();
				
				if(schematicAsset != null)
				{
					// Plays only when a schematic asset was given, and passes the combatant in
					// both combatant positions.
					Schematic.Play(schematicAsset, this, null,
						combatant, combatant, true);
				}
			}
		}
#endregion
		
#region IHasID
		/// <summary>
		/// Gets the id of the stored status value setting.
		/// </summary>
		public override int ID
		{
			// Returns -1 when no asset is selected.
			get { return (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.ID : -1); }
		}
#endregion
		
#region IHasLanguageContent
		/// <summary>
		/// Starts from the status value's name, or an empty string without an asset. The override
		/// applies only when ownName is set, and '&lt;change&gt;' uses the owner's call.
		/// </summary>
		public override string GetName(Combatant owner)
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetName() : "");
			if(this.overrideContent.ownName)
			{
				text = this.overrideContent.GetName(text);
				if(text.Contains("<change>"))
				{
					text = text.Replace("<change>", this.GetQuantityText(owner));
				}
			}
			
			return text;
		}
		
		/// <summary>
		/// Same as the owner version, but the quantity text is worked out from the active group
		/// leader.
		/// </summary>
		public override string GetName()
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetName() : "");
			if(this.overrideContent.ownName)
			{
				text = this.overrideContent.GetName(text);
				if(text.Contains("<change>"))
				{
					text = text.Replace("<change>", this.GetQuantityText());
				}
			}
			
			return text;
		}
		
		/// <summary>
		/// Same steps as GetName(owner), using the short name and the ownShortName flag.
		/// </summary>
		public override string GetShortName(Combatant owner)
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetShortName() : "");
			if(this.overrideContent.ownShortName)
			{
				text = this.overrideContent.GetShortName(text);
				if(text.Contains("<change>"))
				{
					text = text.Replace("<change>", this.GetQuantityText(owner));
				}
			}
			return text;
		}
		
		/// <summary>
		/// Short name version that takes the quantity text from the active group leader.
		/// </summary>
		public override string GetShortName()
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetShortName() : "");
			if(this.overrideContent.ownShortName)
			{
				text = this.overrideContent.GetShortName(text);
				if(text.Contains("<change>"))
				{
					text = text.Replace("<change>", this.GetQuantityText());
				}
			}
			
			return text;
		}
		
		/// <summary>
		/// Same steps as GetName(owner), using the description and the ownDescription flag.
		/// </summary>
		public override string GetDescription(Combatant owner)
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetDescription() : "");
			if(this.overrideContent.ownDescription)
			{
				text = this.overrideContent.GetDescription(text);
				if(text.Contains("<change>"))
				{
					text = text.Replace("<change>", this.GetQuantityText(owner));
				}
			}
			return text;
		}
		
		/// <summary>
		/// Description version that takes the quantity text from the active group leader.
		/// </summary>
		public override string GetDescription()
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetDescription() : "");
			if(this.overrideContent.ownDescription)
			{
				text = this.overrideContent.GetDescription(text);
				if(text.Contains("<change>"))
				{
					text = text.Replace("<change>", this.GetQuantityText());
				}
			}
			
			return text;
		}
		
		/// <summary>
		/// An own icon replaces the text code even when no asset is selected. Icons get no
		/// '&lt;change&gt;' swap.
		/// </summary>
		public override string GetIconTextCode()
		{
			string text = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetIconTextCode() : "");
			if(this.overrideContent.ownIcon)
			{
				text = this.overrideContent.icon.Current.textCode;
			}
			return text;
		}
		
		public override Texture GetIconTexture()
		{
			Texture texture = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetIconTexture() : null);
			if(this.overrideContent.ownIcon)
			{
				texture = this.overrideContent.icon.Current.image.texture;
			}
			return texture;
		}
		
		public override Sprite GetIconSprite()
		{
			Sprite sprite = (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetIconSprite() : null);
			if(this.overrideContent.ownIcon)
			{
				sprite = this.overrideContent.icon.Current.image.sprite;
			}
			return sprite;
		}
		
		/// <summary>
		/// When the override defines custom content, it is asked first and given the asset's custom
		/// content as a fallback, or null without an asset. Otherwise the asset answers, or an
		/// empty string without one.
		/// </summary>
		public override string GetCustomContent(string contentKey)
		{
			if(this.overrideContent.customContent.Length != 0)
			{
				return this.overrideContent.GetCustomContent(contentKey,
					(this.status.StoredAsset != null ? this.status.StoredAsset.Settings.customContent : null));
			}
			else
			{
				return (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetCustomContent(contentKey) : "");
			}
		}
		/// <summary>
		/// Returns null without an asset.
		/// </summary>
		public override IContent GetTypeContent()
		{
			return (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.GetTypeContent() : null);
		}
		
		/// <summary>
		/// The change is worked out with the owner's call. Without an owner, a new DataCall is made
		/// only when the change needs one, otherwise null is passed. The result is cut to an int
		/// before the status value formats it.
		/// </summary>
		public override string GetQuantityText(Combatant owner)
		{
			return (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.FormatValue(
				(int)this.change.GetValue(owner != null ? owner.Call : (
					this.change.NeedsCall ? new DataCall() : null)))		
				: "");
		}
		
		/// <summary>
		/// Uses the active group leader's call in place of an owner, with the same fallback when
		/// there is no leader.
		/// </summary>
		public override string GetQuantityText()
		{
			return (this.status.StoredAsset != null ? this.status.StoredAsset.Settings.FormatValue(
				(int)this.change.GetValue(
					ORK.Game.ActiveGroup.Leader != null ? ORK.Game.ActiveGroup.Leader.Call : (
						this.change.NeedsCall ? new DataCall() : null)))
				: "");
		}
#endregion
		
#region IResearchItemSetting
		/// <summary>
		/// Returns null unless the preview's user is this combatant and an asset is selected.
		/// </summary>
		public override StatusPreview GetPreview(ResearchItemSetting setting,
			Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview preview = null;
			if(selectedPreview.User == combatant && this.status.StoredAsset != null)
			{
				preview = new StatusPreview(combatant, selectedPreview);
				int change = (int)this.change.GetValue(combatant.Call);
				// The change is added to both the min and max entry at the status value's ID, so a
				// change of 4 moves the whole range up by 4. Costs, combined values and the final
				// check are applied after that, in that order.
				preview.statusChanges.statusValueMin[this.status.StoredAsset.Settings.ID] += change;
				preview.statusChanges.statusValueMax[this.status.StoredAsset.Settings.ID] += change;
				setting.GetCostPreview(combatant, preview);
				combatant.Status.PreviewCombinedStatusValues(preview);
				preview.statusChanges.CheckStatusValues();
			}
			
			return preview;
		}
#endregion
	}
}
