using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for teleports.
	/// </summary>
	public class TeleportsSettings : GenericAssetListSettings<TeleportAsset, Teleport>
	{
		public override string Filename
		{
			get { return "Teleports"; }
		}

		public TeleportsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Checks if a teleport is listed: it's available, or unavailable teleports are listed too.
		/// </summary>
		private bool IsListed(Teleport teleport, bool showUnavailable)
		{
			return showUnavailable || teleport.Available();
		}

		/// <summary>
		/// Gets the teleports whose conditions the player group's leader meets.
		/// </summary>
		/// <returns>The teleports.</returns>
		/// <param name="ignoreConditions">If set to <c>true</c> all teleports are returned.</param>
		public List<Teleport> GetTeleports(bool ignoreConditions)
		{
			List<Teleport> list = new List<Teleport>();
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.IsListed(this.assets[i].Settings, ignoreConditions))
				{
					list.Add(this.assets[i].Settings);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the listed teleports of an area type to a list.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> teleports of sub-types of the area type are added too.</param>
		/// <param name="type">The area type, null adds every listed teleport.</param>
		/// <param name="showUnavailable">If set to <c>true</c> unavailable teleports are added too.</param>
		/// <param name="list">The list the teleports are added to.</param>
		public void GetTeleports(bool checkParent, AreaType type, bool showUnavailable, ref List<Teleport> list)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				Teleport teleport = this.assets[i].Settings;
				if ((type == null || teleport.IsType(type, checkParent)) &&
					this.IsListed(teleport, showUnavailable) &&
					!list.Contains(teleport))
				{
					list.Add(teleport);
				}
			}
		}

		/// <summary>
		/// Gets the area types of the listed teleports.
		/// </summary>
		/// <returns>The area types.</returns>
		/// <param name="showUnavailable">If set to <c>true</c> the types of unavailable teleports are added too.</param>
		public List<AreaType> GetAreaTypes(bool showUnavailable)
		{
			List<AreaType> list = new List<AreaType>();
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.IsListed(this.assets[i].Settings, showUnavailable))
				{
					this.assets[i].Settings.GetType(list);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the area types of the listed teleports below a parent area type.
		/// </summary>
		/// <returns>The area types.</returns>
		/// <param name="parentType">The parent area type.</param>
		/// <param name="showUnavailable">If set to <c>true</c> the types of unavailable teleports are added too.</param>
		public List<AreaType> GetAreaTypes(AreaType parentType, bool showUnavailable)
		{
			List<AreaType> list = new List<AreaType>();
			List<AreaType> temp = new List<AreaType>();
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.IsListed(this.assets[i].Settings, showUnavailable))
				{
					temp.Clear();
					this.assets[i].Settings.GetType(temp);
					for (int n = 0; n < temp.Count; n++)
					{
						if (!list.Contains(temp[n]))
						{
							temp[n].AddTypeToList(parentType, ref list);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Checks if any teleport is listed.
		/// </summary>
		/// <returns><c>true</c> if a teleport is listed.</returns>
		/// <param name="showUnavailable">If set to <c>true</c> unavailable teleports count too.</param>
		public bool HasAnyAreaType(bool showUnavailable)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.IsListed(this.assets[i].Settings, showUnavailable))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a teleport of an area type is listed.
		/// </summary>
		/// <returns><c>true</c> if a teleport of the type is listed.</returns>
		/// <param name="checkParent">If set to <c>true</c> teleports of sub-types count too.</param>
		/// <param name="type">The area type.</param>
		/// <param name="showUnavailable">If set to <c>true</c> unavailable teleports count too.</param>
		public bool HasAreaType(bool checkParent, AreaType type, bool showUnavailable)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.assets[i].Settings.IsType(type, checkParent) &&
					this.IsListed(this.assets[i].Settings, showUnavailable))
				{
					return true;
				}
			}
			return false;
		}
	}
}
