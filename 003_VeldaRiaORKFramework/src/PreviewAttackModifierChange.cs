namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Preview attack modifier change.
	/// This extends the <see cref="T:VeldaRia.ORKFramework.ModifierChangeInstance"/> class and
	/// stores a reference to the <see cref="T:VeldaRia.ORKFramework.AttackModifierSetting"/> class.
	/// It is used for preview windows (item store, battle menu item preview, etc.).
	/// </summary>
	public class PreviewAttackModifierChange : ModifierChangeInstance
	{
		public AttackModifierSetting setting;
		
		/// <summary>
		/// The base instance is sized by the setting's attribute array length, one entry per
		/// attribute.
		/// </summary>
		public PreviewAttackModifierChange(AttackModifierSetting setting) : base(setting.attribute.Length)
		{
			this.setting = setting;
		}
	}
}
