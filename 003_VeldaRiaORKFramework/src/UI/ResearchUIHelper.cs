using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Research UI helper.
	/// </summary>
	public static class ResearchUIHelper
	{
		/// <summary>
		/// Research item info.
		/// </summary>
		public class Info
		{
			/// <summary>
			/// The research tree.
			/// </summary>
			public ResearchTreeSetting tree;
			/// <summary>
			/// The research item.
			/// </summary>
			public ResearchItemSetting item;
			
			/// <summary>
			/// The research item index in the tree.
			/// </summary>
			public int index = 0;

			/// <summary>
			/// Parent list.
			/// </summary>
			public List<Info> parent = new List<Info>();
			/// <summary>
			/// Child list.
			/// </summary>
			public List<Info> child = new List<Info>();

			/// <summary>
			/// The tier.
			/// </summary>
			public int tier = 0;

			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ResearchUIHelper+Info"/> class.
			/// </summary>
			/// <param name="tree">Research tree.</param>
			/// <param name="item">Research item.</param>
			/// <param name="index">Index in the tree.</param>
			public Info(ResearchTreeSetting tree, ResearchItemSetting item, int index)
			{
				this.tree = tree;
				this.item = item;
				this.index = index;
			}

			/// <summary>
			/// Checks if this research item has the given research item as a condition.
			/// </summary>
			/// <returns><c>true</c>, if condition was contained, <c>false</c> otherwise.</returns>
			/// <param name="info">Research Item info.</param>
			public bool ContainsCondition(Info info)
			{
				// Conditions match by tree and by the item's index within that tree, so the index
				// must be its position in its own tree.
				return this.item.ContainsCondition(info.tree, info.index);
			}

			/// <summary>
			/// Calculates the tier.
			/// </summary>
			public void CalculateTier()
			{
				// Tier is the longest chain of same-tree prerequisites above this item. For
				// example, if C needs B and B needs A, then A is 0, B is 1 and C is 2.
				this.tier = 0;
				// Seeded with this item, so a prerequisite cycle leading back to it ends the
				// recursion instead of looping.
				HashSet<ResearchItemSetting> contains = new HashSet<ResearchItemSetting>();
				contains.Add(this.item);
				for (int n = 0; n < this.parent.Count; n++)
				{
					int tier = this.parent[n].GetParentTier(this, contains);
					if (this.tier < tier)
					{
						this.tier = tier;
					}
				}
			}

			/// <summary>
			/// Gets the parent tier.
			/// </summary>
			/// <returns>The parent tier.</returns>
			/// <param name="forInfo">For info.</param>
			/// <param name="contains">Contains.</param>
			private int GetParentTier(Info forInfo, HashSet<ResearchItemSetting> contains)
			{
				// A parent from another tree adds nothing, so cross-tree conditions never raise a
				// tier.
				if (forInfo.tree == this.tree)
				{
					int tier = 1;
					int parentTier = 0;

					// An item already on the current chain still counts as one step, but its parents
					// are not walked again; this ends cycles.
					if (!contains.Contains(this.item))
					{
						contains.Add(this.item);

						for (int n = 0; n < this.parent.Count; n++)
						{
							int pTier = this.parent[n].GetParentTier(forInfo, contains);
							if (parentTier < pTier)
							{
								parentTier = pTier;
							}
						}

						contains.Remove(this.item);
					}

					return tier + parentTier;
				}
				else
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// Calculates the tiers.
		/// </summary>
		/// <param name="list">Research item list.</param>
		public static void CalculateTiers(List<Info> list)
		{
			// Pairs every item with every other item. The lists are only appended to, so call this
			// once per list or links are duplicated.
			for (int n = 0; n < list.Count; n++)
			{
				for (int m = 0; m < list.Count; m++)
				{
					// An item is never linked as its own parent.
					if (m != n)
					{
						if (list[n].ContainsCondition(list[m]))
						{
							list[n].parent.Add(list[m]);
							list[m].child.Add(list[n]);
						}
					}
				}
			}
			
			// Runs only after all links exist, because tier calculation walks the parent lists.
			for (int n = 0; n < list.Count; n++)
			{
				list[n].CalculateTier();
			}
		}

		/// <summary>
		/// Creates the tiers.
		/// </summary>
		/// <returns>The tiers.</returns>
		/// <param name="researchTree">Research tree.</param>
		public static List<Info> CreateTiers(ResearchTreeSetting researchTree)
		{
			List<Info> list = new List<Info>();

			for (int n = 0; n < researchTree.item.Length; n++)
			{
				list.Add(new Info(researchTree, researchTree.item[n], n));
			}

			CalculateTiers(list);

			return list;
		}

		/// <summary>
		/// Creates the tiers.
		/// </summary>
		/// <returns>The tiers.</returns>
		/// <param name="researchTrees">Research trees.</param>
		public static List<Info> CreateTiers(List<ResearchTreeSetting> researchTrees)
		{
			List<Info> list = new List<Info>();

			for (int n = 0; n < researchTrees.Count; n++)
			{
				for (int m = 0; m < researchTrees[n].item.Length; m++)
				{
					// Indices restart at 0 for each tree; Info objects are told apart by tree plus
					// index.
					list.Add(new Info(researchTrees[n], researchTrees[n].item[m], m));
				}
			}

			CalculateTiers(list);

			return list;
		}
	}
}
