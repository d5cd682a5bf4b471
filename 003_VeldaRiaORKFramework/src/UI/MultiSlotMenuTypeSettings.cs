/*
 * Builds the list of type buttons for a simple type menu part from either every type in an asset
 * list or a chosen set of types. CreateTypeList fills parent.Types, then prunes it against the
 * part's current parent type, sorts it with typeSorter and can add an 'All' entry. The part's
 * CurrentParentType is both read and reset here, so SetStartParentType is meant to seed it before
 * the list is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Menu type settings for multi slot menu items.
	/// </summary>
	[Serializable]
	public class MultiSlotMenuTypeSettings<T, V> : BaseData where T : MakinomGenericAsset<V> where V : BaseSubTypeData<T, V>, new()
	{
		#region fields

		#region type

		[EditorHelp("All Types", "All types will be available.\nIf disabled, you have to select the types that will be available.", "")]
		public bool allTypes = true;

		[EditorHelp("Show Empty Types", "Empty types (without any available data) will be displayed (with inactive buttons).\nIf disabled, only the types with available data will be displayed.", "")]
		public bool showEmptyTypes = false;

		[EditorHelp("Active Buttons", "Empty type buttons will be displayed using active buttons (i.e. can be used).", "")]
		[EditorCondition("showEmptyTypes", true)]
		[EditorIndent()]
		[EditorEndCondition()]
		public bool activeEmptyTypes = false;

		[EditorHelp("Merge Sub Types", "Display all data from sub types of a selected type.\nOnly the root parent types (or lowest available types) will be displayed.", "")]
		public bool mergeSubTypes = false;

		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a type menu item.", "")]
		public bool enableTypeTooltip = false;

		[EditorCondition("allTypes", false)]
		[EditorHelp("Available Type", "Select the type that will be available.\nAlso displays hidden types if added.", "")]
		[EditorLabel("When using 'Merge Sub Types' only define the parent types you want to list.\nOtherwise, define the parent types and their sub-types you want to display.")]
		[EditorArray("Add Available Type", "Adds a type that will be available.", "", "Remove", "Removes this type.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[]{"Available Type", "Select the type that will be used.", ""})]
		[EditorAutoInit(1)]
		[EditorEndCondition()]
		public AssetSelection<T>[] availableType;

		public TypeSorter typeSorter = new TypeSorter();

		#endregion

		#region start parent type

		[EditorHelp("Set Start Parent Type", "Set a type to be used as start partent type.\nOnly sub types of the selected parent type will be displayed.", "")]
		[EditorSeparator()]
		public bool setStartParentType = false;

		[EditorCondition("setStartParentType", true)]
		[EditorHelp("Start Parent Type", "Select the type that will be used as start parent type.\nOnly sub types of the selected parent type will be displayed.", "")]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<T> startParentType;

		#endregion

		#region all-type choice

		[EditorHelp("Add 'All' Type", "Add an 'All' type choice for all displayed types, showing all available data.", "")]
		[EditorSeparator()]
		public bool addAllTypeChoice = false;

		[EditorHelp("'All' Type First", "The 'All' type choice will be the first choice in the list.", "")]
		[EditorCondition("addAllTypeChoice", true)]
		public bool allTypeChoiceFirst = true;

		[EditorFoldout("'All' Types Button", "Define the name, description and icon of the 'All' type button.", "")]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ContentInputCustom allTypeButton;

		/// <summary>
		/// Created once on first need and reused, so the part's AllTypeDummy keeps the same
		/// instance across rebuilds.
		/// </summary>
		protected V allTypeDummy;

		#endregion

		#endregion

		#region methods

		#region constructors

		public MultiSlotMenuTypeSettings()
		{
		}

		#endregion

		#region getter methods

		/// <summary>
		/// Gets the settings of the set start parent type.
		/// </summary>
		public virtual V StartParentType
		{
			get
			{
				// Yields null when the option is off or no asset is selected, which matches a part
				// sitting at the top level.
				return (setStartParentType && startParentType.StoredAsset != null) ? startParentType.StoredAsset.Settings : null;
			}
		}

		/// <summary>
		/// Sets the start parent type.
		/// </summary>
		/// <param name="parent">Parent.</param>
		public virtual void SetStartParentType(BaseSimpleTypeMenuPart parent)
		{
			parent.CurrentParentType = StartParentType;
		}

		/// <summary>
		/// Creates the type list.
		/// </summary>
		/// <param name="parent">Menu part.</param>
		/// <param name="isBoxDisplay">If set to <c>true</c> is box display.</param>
		/// <param name="typeHandler">Type handler.</param>
		/// <param name="assetList">Asset list.</param>
		public virtual void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay, ISubTypeHandler<T, V> typeHandler, GenericAssetListSettings<T, V> assetList)
		{
			// Only set for the selected-types branch; the pruning below uses it to tell the two
			// modes apart.
			bool hasAvailable = false;

			if (allTypes)
			{
				parent.Types = new List<BaseLanguageData>();
				if (showEmptyTypes)
				{
					for (int i = 0; i < assetList.Count; i++)
					{
						V t = assetList.Get(i);
						// With merging, only types one level down are kept: root types when there
						// is no current parent, otherwise direct children of that parent. Hidden
						// types are always skipped.
						if (!t.hidden && (!mergeSubTypes || (parent.CurrentParentType == null ? !t.isSubType : parent.CurrentParentType == t.ParentType)))
						{
							parent.Types.Add(t);
						}
					}
				}
				else
				{
					// Box display and merging ask the handler only for the current parent's level;
					// otherwise every type it has is listed.
					var values = isBoxDisplay || mergeSubTypes ? typeHandler.GetTypes((V) parent.CurrentParentType) : typeHandler.GetTypes();
					for (int i = 0; i < values.Count; i++)
					{
						if (values[i] != null && !values[i].hidden)
						{
							parent.Types.Add(values[i]);
						}
					}
				}
			}
			else
			{
				bool hasCurrentParentType = false;
				hasAvailable = true;
				parent.Types = new List<BaseLanguageData>();
				for (int i = 0; i < availableType.Length; i++)
				{
					// Unset entries are skipped; without 'Show Empty Types' a type is kept only if
					// the handler reports it has data.
					if (availableType[i].StoredAsset != null && (showEmptyTypes || typeHandler.HasType(isBoxDisplay || mergeSubTypes, availableType[i].StoredAsset.Settings)))
					{
						if (parent.CurrentParentType != null && (V) parent.CurrentParentType == availableType[i].StoredAsset.Settings)
						{
							hasCurrentParentType = true;
						}

						parent.Types.Add(availableType[i].StoredAsset.Settings);
					}
				}
				// Drops a current parent that is no longer among the listed types, unless it is
				// the start parent, so the part falls back to the top level.
				if (!hasCurrentParentType && (V) parent.CurrentParentType != null && (V) parent.CurrentParentType != StartParentType)
				{
					parent.CurrentParentType = null;
				}
			}

			if (parent.CurrentParentType == null)
			{
				// At the top level in box display without merging, sub types are removed so only
				// their parents show as boxes.
				if (isBoxDisplay && !mergeSubTypes)
				{
					for (int i = 0; i < parent.Types.Count; i++)
					{
						V v = parent.Types[i] as V;
						if (v != null)
						{
							if (hasAvailable)
							{
								for (int j = 0; j < availableType.Length; j++)
								{
									// Removing at i-- keeps the loop on the element that slid into
									// this index; break stops after the first matching parent.
									if (availableType[j].StoredAsset != null && v.IsSubTypeOf(availableType[j].StoredAsset.Settings))
									{
										parent.Types.RemoveAt(i--);
										break;
									}
								}
							}
							else if (v.ParentType != null && !typeHandler.HasType(false, null))
							{
								parent.Types.RemoveAt(i--);
							}
						}
					}
				}
			}
			else if (mergeSubTypes ? !hasAvailable : isBoxDisplay)
			{
				for (int i = 0; i < parent.Types.Count; i++)
				{
					V v = parent.Types[i] as V;
					if (v != null && v.ParentType != parent.CurrentParentType && (v != parent.CurrentParentType || 
						!typeHandler.HasType(false, (V) parent.CurrentParentType)))
					{
						parent.Types.RemoveAt(i--);
					}
				}
			}
			// A property cannot be passed by ref, so the list goes through a local and is assigned
			// back after sorting.
			var tempList = parent.Types;
			typeSorter.Sort(ref tempList);
			parent.Types = tempList;

			// The 'All' entry is added only on the start level, e.g. with no start parent it
			// appears when CurrentParentType is null. It is added after sorting so its first or
			// last place is kept.
			if (addAllTypeChoice && parent.CurrentParentType == StartParentType)
			{
				if (allTypeDummy == null)
				{
					allTypeDummy = new V();
				}
				parent.AllTypeDummy = allTypeDummy;
				if (allTypeChoiceFirst)
				{
					parent.Types.Insert(0, allTypeDummy);
				}
				else
				{
					parent.Types.Add(allTypeDummy);
				}
			}
		}

		#endregion

		#endregion
	}
}
