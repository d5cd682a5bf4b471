using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Float value source reading one chosen value of a status value on the selected combatant; the
	/// preview variant maps plain values to their preview counterparts.
	/// </summary>
	[EditorSettingInfo("Status Value", "The value of a combatant's status value.",
		listName = "Combatant/Status Value")]
	public class FloatValue_CombatantStatusValueType<T>: FloatValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// Select the status value, that will be used.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be used.")]
		public AssetSelection<StatusValueAsset> status =
			new AssetSelection<StatusValueAsset>();
		/// <summary>
		/// Select which value will be used.
		/// - Current Value: The current value of the status value.
		/// - Base Value: The base value of the status value (without bonuses).
		/// - Min Value: The minimum value of the status value.
		/// - Max Value: The maximum value of the status value.
		/// - Display Value: The currently displayed value of the status value (e.g. when using 'Count To Value').
		/// - Preview Value: The preview value, displaying changes when an equipment would be equipped.
		/// - Preview Max Value: The preview maximum value, displaying changes when an equipment would be equipped.
		/// - Preview Min Value: The preview minimum value, displaying changes when an equipment would be equipped.
		/// - Last Change Value: The last value used to change the status value.
		/// - Last Combined Change Value: The combined value of the last changes to the status value.
		/// - Last Combined Change Value Positive: The combined value of the last positive changes to the status value.
		/// - Last Combined Change Value Negative: The combined value of the last negative changes to the status value.
		/// </summary>
		[EditorHelp("Used Value", "Select which value will be used:"+
			"\n- Current Value: The current value of the status value.\n"+
			"- Base Value: The base value of the status value (without bonuses).\n"+
			"- Min Value: The minimum value of the status value.\n"+
			"- Max Value: The maximum value of the status value.\n"+
			"- Display Value: The currently displayed value of the status value (e.g. when using 'Count To Value').\n"+
			"- Preview Value: The preview value, displaying changes when an equipment would be equipped.\n"+
			"- Preview Max Value: The preview maximum value, displaying changes when an equipment would be equipped.\n"+
			"- Preview Min Value: The preview minimum value, displaying changes when an equipment would be equipped.\n"+
			"- Last Change Value: The last value used to change the status value.\n"+
			"- Last Combined Change Value: The combined value of the last changes to the status value.\n"+
			"- Last Combined Change Value Positive: The combined value of the last positive changes to the status value.\n"+
			"- Last Combined Change Value Negative: The combined value of the last negative changes to the status value.", "")]
		[EditorIndent]
		public StatusValueGetValue getValue = StatusValueGetValue.CurrentValue;
		/// <summary>
		/// The used combatant.
		/// </summary>
		public T usedObject = new T();

		public override float GetValue(IDataCall call)
		{
			// An unset status value asset returns 0 before any combatant lookup.
			if(this.status.StoredAsset != null)
			{
				Combatant combatant = usedObject.GetCombatant(call);
				// No combatant gives 0.
				return combatant != null ? combatant.Status.Get(status.StoredAsset.Settings).GetTypeValue(this.getValue) : 0;
			}
			return 0f;
		}

		/// <summary>
		/// Preview reads let UI show what the value would become with pending equipment, so
		/// current, min and max are each redirected to their preview versions.
		/// </summary>
		public override float GetValuePreview(IDataCall call)
		{
			if(this.status.StoredAsset != null)
			{
				// Every other choice, such as Base, Display or the Last Change values, has no
				// preview form and is passed through unchanged; for example, BaseValue stays
				// BaseValue, while MaxValue becomes PreviewMaxValue.
				StatusValueGetValue getPreviewValue = this.getValue;
				if(this.getValue == StatusValueGetValue.CurrentValue)
				{
					getPreviewValue = StatusValueGetValue.PreviewValue;
				}
				else if(StatusValueGetValue.MinValue == this.getValue)
				{
					getPreviewValue = StatusValueGetValue.PreviewMinValue;
				}
				else if(StatusValueGetValue.MaxValue == this.getValue)
				{
					getPreviewValue = StatusValueGetValue.PreviewMaxValue;
				}
				Combatant combatant = usedObject.GetCombatant(call);
				// Same null rules as GetValue: an unset asset or a missing combatant gives 0.
				return combatant != null
					? combatant.Status.Get(status.StoredAsset.Settings).GetTypeValue(getPreviewValue) : 0;
			}
			return 0;
		}

		public override string ToString()
		{
			return "Status Value("+this.usedObject.ToString()+", "+this.status.ToString()+", "+this.getValue+")";
		}
	}
}
