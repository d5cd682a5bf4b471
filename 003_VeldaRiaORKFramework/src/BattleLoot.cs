using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The gains of the running battle: loot, experience and normal status value rewards, collected
	/// until the battle gains are handed out.
	/// </summary>
	public class BattleLoot
	{
		private List<IShortcut> loot = new List<IShortcut>();

		private Dictionary<StatusValueSetting, List<ExperienceLoot>> experience = new Dictionary<StatusValueSetting, List<ExperienceLoot>>();

		private Dictionary<StatusValueSetting, int> normalStatusValue = new Dictionary<StatusValueSetting, int>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleLoot"/> class.
		/// </summary>
		public BattleLoot()
		{

		}

		/// <summary>
		/// Gets the collected loot.
		/// </summary>
		public List<IShortcut> Loot
		{
			get { return this.loot; }
		}

		/// <summary>
		/// Gets the collected experience per experience status value.
		/// </summary>
		public Dictionary<StatusValueSetting, List<ExperienceLoot>> Experience
		{
			get { return this.experience; }
		}

		/// <summary>
		/// Gets the collected normal status value rewards per status value.
		/// </summary>
		public Dictionary<StatusValueSetting, int> NormalStatusValue
		{
			get { return this.normalStatusValue; }
		}

		/// <summary>
		/// Gets a value indicating whether anything was collected.
		/// </summary>
		public bool Has
		{
			get
			{
				return this.loot.Count > 0 ||
					this.experience.Count > 0 ||
					this.normalStatusValue.Count > 0;
			}
		}

		/// <summary>
		/// Clears all collected gains.
		/// </summary>
		public void Clear()
		{
			this.Clear(true, true, true);
		}

		/// <summary>
		/// Clears kinds of collected gains.
		/// </summary>
		/// <param name="clearLoot">If set to <c>true</c> the loot is cleared.</param>
		/// <param name="clearExperience">If set to <c>true</c> the experience is cleared.</param>
		/// <param name="clearNormalStatusValue">If set to <c>true</c> the normal status value rewards are cleared.</param>
		public void Clear(bool clearLoot, bool clearExperience, bool clearNormalStatusValue)
		{
			if (clearLoot)
			{
				this.loot.Clear();
			}
			if (clearExperience)
			{
				this.experience.Clear();
			}
			if (clearNormalStatusValue)
			{
				this.normalStatusValue.Clear();
			}
		}
	}
}
