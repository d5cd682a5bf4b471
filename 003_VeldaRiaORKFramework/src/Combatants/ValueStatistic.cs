/*
 * Holds four non-negative running counters for one statistic: decreases and increases, each split
 * into received and given. Callers add amounts through the properties, whose setters clamp any
 * negative result to zero, or address a counter by the Source enum through GetValue and SetValue.
 * The counters are saved and loaded as four integer entries.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	public class ValueStatistic : ISaveData
	{
		public enum Source
		{
			DecreaseReceived,
			DecreaseGiven,
			IncreaseReceived,
			IncreaseGiven,
		}


		private int decreaseReceived = 0;
		private int decreaseGiven = 0;
		private int increaseReceived = 0;
		private int increaseGiven = 0;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.ValueStatistic"/> class.
		/// </summary>
		public ValueStatistic()
		{
		}

		public void Clear()
		{
			this.decreaseReceived = 0;
			this.decreaseGiven = 0;
			this.increaseReceived = 0;
			this.increaseGiven = 0;
		}

		/// <summary>
		/// A Source value outside the four named members returns 0; SetValue likewise ignores it.
		/// </summary>
		public int GetValue(Source source)
		{
			if (source == Source.DecreaseReceived)
			{
				return decreaseReceived;
			}
			else if (Source.DecreaseGiven == source)
			{
				return decreaseGiven;
			}
			else if (Source.IncreaseReceived == source)
			{
				return increaseReceived;
			}
			else if (Source.IncreaseGiven == source)
			{
				return increaseGiven;
			}
			return 0;
		}

		/// <summary>
		/// Writes through the properties rather than the fields, so a negative value is stored as
		/// 0.
		/// </summary>
		public void SetValue(Source source, int value)
		{
			if (source == Source.DecreaseReceived)
			{
				DecreaseReceived = value;
			}
			else if (Source.DecreaseGiven == source)
			{
				DecreaseGiven = value;
			}
			else if (Source.IncreaseReceived == source)
			{
				IncreaseReceived = value;
			}
			else if (Source.IncreaseGiven == source)
			{
				IncreaseGiven = value;
			}
		}

		public int DecreaseReceived
		{
			get
			{
				return this.decreaseReceived;
			}

			// Clamping here means adding a negative amount can lower the counter only to 0, never
			// below.
			set
			{
				this.decreaseReceived = value;
				if (this.decreaseReceived < 0)
				{
					this.decreaseReceived = 0;
				}
			}
		}

		public int DecreaseGiven
		{
			get
			{
				return this.decreaseGiven;
			}

			set
			{
				this.decreaseGiven = value;
				if (this.decreaseGiven < 0)
				{
					this.decreaseGiven = 0;
				}
			}
		}

		public int IncreaseReceived
		{
			get
			{
				return this.increaseReceived;
			}

			set
			{
				this.increaseReceived = value;
				if (this.increaseReceived < 0)
				{
					this.increaseReceived = 0;
				}
			}
		}

		public int IncreaseGiven
		{
			get
			{
				return this.increaseGiven;
			}

			set
			{
				this.increaseGiven = value;
				if (this.increaseGiven < 0)
				{
					this.increaseGiven = 0;
				}
			}
		}

		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set<int>("decreaseReceived", this.decreaseReceived);
			data.Set<int>("decreaseGiven", this.decreaseGiven);
			data.Set<int>("increaseReceived", this.increaseReceived);
			data.Set<int>("increaseGiven", this.increaseGiven);
			return data;
		}

		/// <summary>
		/// Reads straight into the fields by ref, so loaded numbers bypass the setters' clamp; a
		/// null data object leaves the current counts unchanged.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get<int>("decreaseReceived", ref this.decreaseReceived);
				data.Get<int>("decreaseGiven", ref this.decreaseGiven);
				data.Get<int>("increaseReceived", ref this.increaseReceived);
				data.Get<int>("increaseGiven", ref this.increaseGiven);
			}
		}
	}
}
