using System;
using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	//################################
	// Code
	//################################
	public class MenuTypeSettings<T, V> : BaseData
		where T : MakinomGenericAsset<V> where V : BaseSubTypeData<T, V>, new() {
		[EditorHelp("Start Parent Type", "Select the type that will be used as start parent type.\nOnly sub types of the selected parent type will be displayed.", "")]
		[EditorCondition("setStartParentType", true), EditorEndCondition, EditorAutoInit]
		public AssetSelection<T> startParentType;


		[EditorHelp("All Types", "All types will be available.\nIf disabled, you have to select the types that will be available.", "")]
		public bool allTypes = true;

		[EditorHelp("Show Empty Types", "Empty types (without any available data) will be displayed (with inactive buttons).\nIf disabled, only the types with available data will be displayed.", "")]
		public bool showEmptyTypes = false;

		[EditorHelp("Active Buttons", "Empty type buttons will be displayed using active buttons (i.e. can be used).", "")]
		[EditorIndent, EditorCondition("showEmptyTypes", true), EditorEndCondition]
		public bool activeEmptyTypes = false;

		[EditorHelp("Merge Sub Types", "Display all data from sub types of a selected type.\nOnly the root parent types (or lowest available types) will be displayed.", "")]
		public bool mergeSubTypes = false;

		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a type menu item.", "")]
		public bool enableTypeTooltip = false;

		public TypeSorter typeSorter = new TypeSorter();


		[EditorFoldout("'All' Types Button", "Define the name, description and icon of the 'All' type button.", "")]
		[EditorAutoInit, EditorEndFoldout, EditorEndCondition]
		public ContentButtonCustom allTypeButton;


		[EditorHelp("Set Start Parent Type", "Set a type to be used as start partent type.\nOnly sub types of the selected parent type will be displayed.", "")]
		[EditorSeparator]
		public bool setStartParentType = false;

		[EditorHelp("Add 'All' Type", "Add an 'All' type choice for all displayed types, showing all available data.", "")]
		[EditorSeparator]
		[EditorCondition("allTypes", true)]
		[EditorDefaultValue(false)]
		public bool addAllTypeChoice = false;

		[EditorHelp("'All' Type First", "The 'All' type choice will be the first choice in the list.", "")]
		[EditorCondition("addAllTypeChoice", true)]
		public bool allTypeChoiceFirst = true;



		[EditorHelp("Available Type", "Select the type that will be available.", "")]
		[EditorLabel("When using 'Merge Sub Types' only define the parent types you want to list.\nOtherwise, define the parent types and their sub-types you want to display.")]
		[EditorArray("Add Available Type", "Adds a type that will be available.", "",
			"Remove", "Removes this type.", "",
			isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] { "Available Type", "Select the type that will be used.", "" }),
		 EditorElseCondition, EditorEndCondition, EditorAutoInit(1)]
		public AssetSelection<T>[] availableType;



		[EditorHelp("Use Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
		[EditorFoldout("Type Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
		public bool useTypeKeys = false;

		[EditorFoldout("Next Type", "Select the key used to select the next type.", "")]
		[EditorEndFoldout, EditorCondition("useTypeKeys", true)]
		public AudioInputSelection nextTypeKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		[EditorFoldout("Previous Type", "Select the key used to select the previous type.", "")]
		[EditorEndFoldout(2), EditorEndCondition]
		public AudioInputSelection prevTypeKey = new AudioInputSelection(UIBoxAudioType.Cursor);


		/// <summary>
		/// Types to be displayed.
		/// </summary>
		protected List<V> types;
		/// <summary>
		/// The current type.
		/// </summary>
		protected V currentType;
		/// <summary>
		/// The current parent type.
		/// </summary>
		protected V currentParentType;

		/// <summary>
		/// Used when adding an 'All' choice.
		/// </summary>
		protected V allTypeDummy;


		public MenuTypeSettings()
			: base() {
		}


		/// <summary>
		/// Gets the description content of a type.
		/// </summary>
		/// <returns>The description content of a type.</returns>
		/// <param name="index">The index.</param>
		public virtual V GetDescriptionContent(int index) {
			if (types[index] == null || this.IsAllType(types[index]))
				return default(V);

			return types[index];
		}


		/// <summary>
		/// Gets or sets the types.
		/// </summary>
		/// <value>The types.</value>
		public virtual List<V> Types {
			get { return this.types; }
			set { this.types = value; }
		}

		/// <summary>
		/// Gets or sets the current type.
		/// </summary>
		/// <value>The current type.</value>
		public virtual V CurrentType {
			get { return this.currentType; }
			set { this.currentType = value; }
		}

		/// <summary>
		/// Gets the start parent type.
		/// </summary>
		/// <value>The start parent type.</value>
		public virtual V StartParentType {
			get {
				// This returns default(V) when the option is off or nothing is selected, which the
				// list building treats as root level.
				if (!this.setStartParentType || this.startParentType.StoredAsset == null)
					return default(V);

				return this.startParentType.StoredAsset.Settings;
			}
		}

		/// <summary>
		/// Gets or sets the current parent type.
		/// </summary>
		/// <value>The current parent type.</value>
		public virtual V CurrentParentType {
			get { return this.currentParentType; }
			set { this.currentParentType = value; }
		}


		/// <summary>
		/// Determines whether this instance is 'All' type.
		/// </summary>
		/// <returns><c>true</c> if this instance is 'All' type; otherwise, <c>false</c>.</returns>
		/// <param name="type">The type.</param>
		public virtual bool IsAllType(V type) {
			// This is a reference comparison. Before any 'All' entry has been created, the dummy
			// is null and no type counts as 'All'.
			return this.allTypeDummy != null && this.allTypeDummy == type;
		}


		/// <summary>
		/// Sets the start parent type.
		/// </summary>
		public virtual void SetStartParentType() {
			// Resetting to the start parent makes the next CreateTypeList rebuild from the
			// configured level.
			this.currentParentType = this.StartParentType;
		}

		/// <summary>
		/// Handles type change input keys.
		/// </summary>
		/// <returns>Returns <c>1</c> if the next type input was pressed; <c>-1</c> if the previous type input was pressed; otherwise <c>0</c>.</returns>
		/// <param name="origin">Origin IUIBox.</param>
		public virtual int UseTypeChangeKeys(IUIBox origin) {
			// The next key is checked first, so if both keys are pressed in the same check the
			// result is 1.
			if (this.useTypeKeys) {
				if (this.nextTypeKey.GetButton(origin))
					return 1;
				else if (this.prevTypeKey.GetButton(origin))
					return -1;
			}

			return 0;
		}

		/// <summary>
		/// Sorts the types.
		/// </summary>
		public virtual void SortTypes() {
			// A null list is skipped, so sorting before the first CreateTypeList does nothing.
			if (this.types != null)
				this.typeSorter.Sort(ref this.types);
		}


		/// <summary>
		/// Creates the type list. Using the list name (boxName for UIBox, settingsKey for MenuSettings).
		/// </summary>
		/// <param name="isBoxDisplay">If set to <c>true</c> an UI box handles the display; otherwise a menu settings.</param>
		/// <param name="typeHandler">Type handler.</param>
		/// <param name="assetList">Asset list.</param>
		/// <param name="overrideTypes">Override types.</param>
		public virtual void CreateTypeList(bool isBoxDisplay, ISubTypeHandler<T, V> typeHandler, GenericAssetListSettings<T, V> assetList, List<int> overrideTypes) {
			// Only the 'selected types' branch sets this. At root level it then drops any listed
			// type that is a sub type of another selected type, so only the selected parents
			// remain.
			bool merge = false;
			if (overrideTypes != null) {
				//overriden types
				this.types = new List<V>();
				for (int i = 0; i < overrideTypes.Count; i++) {
					V type = assetList.Get(overrideTypes[i]);
					if (typeHandler.HasType(isBoxDisplay || this.mergeSubTypes, type, false))
						this.types.Add(type);
				}
			} else if (this.allTypes) {
				//all types available
				if (this.showEmptyTypes) {
					this.types = new List<V>();
					//all types with at least one item
					for (int i = 0; i < assetList.Count; i++) {
						V type = assetList.Get(i);

						// When merging, only root types are listed (no current parent), or only
						// direct children of the current parent. Without merging, every asset is
						// listed, including empty ones.
						if (!this.mergeSubTypes || (this.currentParentType == null ? !type.isSubType : this.currentParentType == type.ParentType))
							this.types.Add(type);
					}
				} else {
					// Box displays and merged lists are scoped to the current parent. Otherwise
					// the handler returns its full type list.
					this.types = (isBoxDisplay || this.mergeSubTypes ? typeHandler.GetTypes(this.currentParentType) : typeHandler.GetTypes());
				}
			} else {
				//selected types
				bool keepParent = false;
				merge = true;
				this.types = new List<V>();
				for (int i = 0; i < this.availableType.Length; i++) {
					if (this.availableType[i].StoredAsset != null && (this.showEmptyTypes || typeHandler.HasType(isBoxDisplay || this.mergeSubTypes, this.availableType[i].StoredAsset.Settings, false))) {
						// This records that the current parent is still one of the listed types,
						// so the reset below does not clear it.
						if (this.currentParentType != null && this.currentParentType == this.availableType[i].StoredAsset.Settings)
							keepParent = true;
						this.types.Add(this.availableType[i].StoredAsset.Settings);
					}
				}

				// The current parent is cleared if it is no longer listed, unless it is the start
				// parent. Clearing it sends the rebuild below down the root path.
				if (!keepParent && this.currentParentType != null && this.currentParentType != this.StartParentType)
					this.currentParentType = default(V);
			}

			// At root level, only a non-merged box display is filtered further. Menu settings keep
			// the list as built.
			if (this.currentParentType == null) {
				//root
				if (isBoxDisplay && !this.mergeSubTypes) {
					//all parents
					for (int i = 0; i < this.types.Count; i++) {
						if (this.types[i] != null) {
							if (merge) {
								for (int j = 0; j < this.availableType.Length; j++) {
									if (this.availableType[j].StoredAsset != null && this.types[i].IsSubTypeOf(this.availableType[j].StoredAsset.Settings)) {
										// Decrementing i after RemoveAt keeps the index on the
										// element that shifted into this slot, so no entry is
										// skipped.
										this.types.RemoveAt(i--);
										break;
									}
								}
							} else if (this.types[i].ParentType != this.currentParentType && (this.types[i] != this.currentParentType || !typeHandler.HasType(false, this.currentParentType, false)))
								this.types.RemoveAt(i--);
						}
					}
				}
			} else if (this.mergeSubTypes ? (!merge) : isBoxDisplay) {
				//parent and sub types
				for (int i = 0; i < this.types.Count; i++) {
					if (this.types[i] != null && this.types[i].ParentType != this.currentParentType && (this.types[i] != this.currentParentType || !typeHandler.HasType(false, this.currentParentType, false)))
						this.types.RemoveAt(i--);
				}
			}

			// Sorting happens before the 'All' entry is added, so the sorter never moves it away
			// from the first or last slot.
			this.typeSorter.Sort(ref this.types);


			// The 'All' entry appears only at the start level. If no start parent is set, both
			// sides are null, so it appears at root level only.
			if (this.allTypes && this.addAllTypeChoice && this.currentParentType == this.StartParentType) {
				// The dummy is created once and reused. IsAllType compares by reference, so a new
				// instance on each rebuild would break that check.
				if (this.allTypeDummy == null)
					this.allTypeDummy = new V();

				if (this.allTypeChoiceFirst)
					this.types.Insert(0, this.allTypeDummy);
				else
					this.types.Add(this.allTypeDummy);
			}


			//ensure valid current type
			bool keepCurrent = false;
			// The current type is kept only if the rebuilt list still holds that same instance.
			if (this.currentType != null) {
				for (int i = 0; i < this.types.Count; i++) {
					if (this.types[i] == this.currentType) {
						keepCurrent = true;
						break;
					}
				}
			}
			if (!keepCurrent) {
				// Otherwise it falls back to the first entry, which may be the 'All' dummy. On an
				// empty list it becomes default(V).
				this.currentType = (this.types.Count > 0 ? this.types[0] : default(V));
			}
		}
	}
}
