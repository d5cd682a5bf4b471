/*
 * Holds the chosen information type name together with its settings object. When the name changes,
 * the editor swaps in a matching settings object and keeps the existing data. The nested abstract
 * Instance sets out what each runtime part must provide: AddContent, HasContent and Create. ShowOk
 * and OkClosesAll default to false, and Initialize defaults to doing nothing.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class SequenceLootDialogueType : BaseData, IFoldoutInfo
	{
		[EditorHelp("Information Type", "Select which information is displayed:", "")]
		[EditorInfo(settingAutoSetup = "settings",
			settingBaseType = typeof(BaseSequenceLootDialogueType))]
		public string type = typeof(LootSequenceLootDialogueType).ToString();

		[EditorSeparator]
		public BaseSequenceLootDialogueType settings = new LootSequenceLootDialogueType();



		public SequenceLootDialogueType()
		{

		}


		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}


		public override void EditorAutoSetup(string fieldName)
		{
			// Rebuilds only when settings is null or no longer matches the type name. The old data
			// is read first and copied into the new object.
			if (null == this.settings || !this.settings.IsType(this.type))
			{
				DataObject data = null != this.settings ? this.settings.GetData() : null;
				var instance = ReflectionTypeHandler.Instance.CreateInstance(
					this.type, typeof(BaseSequenceLootDialogueType));
				if (instance is BaseSequenceLootDialogueType)
				{
					this.settings = (BaseSequenceLootDialogueType)instance;
					this.settings.SetData(data);
				}
				else
				{
					// If reflection does not produce a BaseSequenceLootDialogueType, the code
					// falls back to Loot settings and resets type so the name matches the object.
					this.settings = new LootSequenceLootDialogueType();
					this.settings.SetData(data);
					this.type = this.settings.GetType().ToString();
				}
			}
		}


		/// <summary>
		/// Overrides of Initialize run as a separate call. LootInstance uses this hook to sort its
		/// queue.
		/// </summary>
		public abstract class Instance
		{
			public abstract bool AddContent(object content);
			public abstract bool HasContent { get; }
			public abstract void Create(IUIBoxControl control, ref float delay,
				List<IUIBox> boxes, ref UIBackgroundSettings.Instances background,
				Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker> quantityTicker);

			public virtual bool ShowOk
			{
				get
				{
					return false;
				}
			}

			public virtual bool OkClosesAll
			{
				get
				{
					return false;
				}
			}


			public virtual void Initialize()
			{
			}
		}
	}
}
