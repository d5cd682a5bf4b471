/*
 * Holds a snapshot of status values plus a percent-points value, reads them by ID, and saves them
 * to or loads them from a DataObject with the same two keys.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class StatusDevelopmentRecord : ISaveData
	{
		public int[]	statusValue;
		public int		percentPoints = -1;

		public StatusDevelopmentRecord(int percentPoints, int[] statusValue)
		{
			this.percentPoints = percentPoints;
			this.statusValue = statusValue;
		}

		public StatusDevelopmentRecord(DataObject data)
		{
			this.LoadGame(data);
		}

		/// <summary>
		/// ID -1 gives percentPoints, and 0 to Length-1 index the array. For example, with 4
		/// values, ID 4 returns false and leaves value unchanged.
		/// </summary>
		public bool GetValue(int statusID, ref int value)
		{
			if (statusID == -1)
			{
				value = this.percentPoints;
				return true;
			}
			if (statusID >= 0 && statusID < this.statusValue.Length)
			{
				value = this.statusValue[statusID];
				return true;
			}
			return false;
		}

		public DataObject SaveGame()
		{
			DataObject dataObject = new DataObject();
			dataObject.Set("percentPoints", percentPoints);
			dataObject.Set("statusValue", statusValue);
			return dataObject;
		}

		public void LoadGame(DataObject data)
		{
			// With null data, the fields keep their initial values: percentPoints stays -1 and
			// statusValue stays null.
			if (data != null)
			{
				data.Get("percentPoints", ref percentPoints);
				data.Get("statusValue", out statusValue);
			}
		}
	}
}
