namespace VeldaRia.ORKFramework
{
	using System;
	using UnityEngine;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;

	/// <summary>
	/// Schematic status effect change.
	/// </summary>
	[EditorSettingInfo("Schematic", "Start a schematic (user is 'Machine Object', target the 'Starting Object').")]
	public class SchematicEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{	
		#region Variables
		
		/// <summary>
		/// The schematic to execute.
		/// </summary>
		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used.\nThe user (combatant who applied the effect) will be used as 'Maschine Object', the target (combatant with the applied effect) will be used as 'Starting Object'.", "")]
		[EditorFoldout("Schematic", "Define the schematic that'll be used.")]
		[EditorEndFoldout]
		public AssetSource<MakinomSchematicAsset> schematicAsset =
			new AssetSource<MakinomSchematicAsset>();
		
		#endregion
		
		#region Functions
		
		/// <summary>
		/// Get the name of the change type.
		/// </summary>
		/// <returns>Name of the change type.</returns>
		public override string ToString()
		{
			return this.schematicAsset.ToString();
		}
		
		/// <summary>
		/// Create an instance of the change type.
		/// </summary>
		/// <returns>The instance of the change.</returns>
		/// <param name="effect">Status effect.</param>
		/// <param name="settings">Effect status change settings.</param>
		public override Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			return new SchematicInstance(effect, settings, this);
		}
		
		#endregion
		
		#region Classes
		
		/// <summary>
		/// Instance.
		/// </summary>
		public class SchematicInstance : Instance<SchematicEffectStatusChangeType>
		{
			#region Constructors
			
			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.SchematicEffectStatusChangeType.SchematicInstance"/> class.
			/// </summary>
			/// <param name="effect">Status effect.</param>
			/// <param name="settings">Effect status change settings.</param>
			/// <param name="typeSettings">Type settings.</param>
			public SchematicInstance(StatusEffect effect, EffectStatusChange settings, SchematicEffectStatusChangeType typeSettings) : base(effect, settings, typeSettings)
			{
			}
			
			#endregion
			
			#region Functions
			
			/// <summary>
			/// Use the change.
			/// </summary>
			public override void UseChange()
			{
				// Nothing is played when no schematic asset is stored.
				var schematicAsset = this.typeSettings.schematicAsset.StoredAsset;
				// Schematics only play at runtime, so this change is skipped outside play mode.
				if (schematicAsset != null && Application.isPlaying)
				{
					if (settings.switchUserTarget)
					{
						// Switched user/target swaps the roles: the effect target becomes the
						// machine object and the user becomes the starting object.
						Schematic.Play(schematicAsset, this, null, this.effect.Target, this.effect.User, endCheck: true, variables: this.effect.Variables, selectedData: this.effect.SelectedData);
					}
					else
					{
						// By default the user is the machine object and the combatant carrying the
						// effect is the starting object, sharing the effect's variables and
						// selected data.
						Schematic.Play(schematicAsset, this, null, this.effect.User, this.effect.Target, endCheck: true, variables: this.effect.Variables, selectedData: this.effect.SelectedData);
					}
				}
			}

			#endregion
		}
		#endregion
	}
}
