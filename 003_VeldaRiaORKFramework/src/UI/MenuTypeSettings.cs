/*
 * Settings and runtime state for the type list of a menu, generic over an asset type and its
 * settings type. CreateTypeList rebuilds the list from forced type IDs, from all types, or from
 * the configured available types. It then narrows the list to the current parent type, sorts it
 * and may add an 'All' entry; CurrentIndex, CurrentType and ReplaceTypeContent read from that
 * list. The current parent type is shared state: SetStartParentType resets it, CreateTypeList may
 * clear it, and the 'All' entry is only added while it equals the start parent type.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class MenuTypeSettings<T, V> : BaseData
		where T : MakinomGenericAsset<V>
		where V : BaseSubTypeData<T, V>, new()
	{
		[EditorHelp("Start Parent Type", "Select the type that will be used as start parent type.\nOnly sub types of the selected parent type will be displayed.", ""),
		EditorCondition("setStartParentType", true),
		EditorEndCondition(),
		EditorAutoInit()]
		public AssetSelection<T> startParentType;
		[EditorFoldout("'All' Types Button", "Define the name, description and icon of the 'All' type button.", ""),
		EditorEndFoldout(),
		EditorEndCondition(),
		EditorAutoInit()]
		public ContentInputCustom allTypeButton;

		[EditorHelp("All Types", "All types will be available.\nIf disabled, you have to select the types that will be available.", "")]
		public bool allTypes = true;
		[EditorHelp("Available Type", "Select the type that will be available.\nAlso displays hidden types if added.", ""),
		EditorLabel("When using 'Merge Sub Types' only define the parent types you want to list.\nOtherwise, define the parent types and their sub-types you want to display."),
		EditorArray("Add Available Type", "Adds a type that will be available.", "", "Remove", "Removes this type.", "", noRemoveCount=1, isCopy=true, isMove=true, foldout=true, foldoutText=new string[]{"Available Type", "Select the type that will be used.", ""}),
		EditorCondition("allTypes", false),
		EditorEndCondition(),
		EditorAutoInit(1)]
		public AssetSelection<T>[] availableType;
		protected List<V> types;
		protected V currentType;
		protected V currentParentType;

		[EditorHelp("Show Empty Types", "Empty types (without any available data) will be displayed (with inactive buttons).\nIf disabled, only the types with available data will be displayed.", "")]
		public bool showEmptyTypes = false;
		[EditorHelp("Active Buttons", "Empty type buttons will be displayed using active buttons (i.e. can be used).", ""),
		EditorIndent(),
		EditorCondition("showEmptyTypes", true),
		EditorEndCondition()]
		public bool activeEmptyTypes = false;
		[EditorHelp("Merge Sub Types", "Display all data from sub types of a selected type.\nOnly the root parent types (or lowest available types) will be displayed.", "")]
		public bool mergeSubTypes = false;
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a type menu item.", "")]
		public bool enableTypeTooltip = false;

		public TypeSorter typeSorter = new TypeSorter();

		[EditorHelp("Set Start Parent Type", "Set a type to be used as start partent type.\nOnly sub types of the selected parent type will be displayed.", ""),
		EditorSeparator()]
		public bool setStartParentType = false;
		[EditorHelp("Add 'All' Type", "Add an 'All' type choice for all displayed types, showing all available data.", ""),
		EditorSeparator()]
		public bool addAllTypeChoice = false;
		[EditorHelp("'All' Type First", "The 'All' type choice will be the first choice in the list.", ""),
		EditorCondition("addAllTypeChoice", true)]
		public bool allTypeChoiceFirst = true;

		[EditorHelp("Use Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", ""),
		EditorFoldout("Type Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
		public bool useTypeKeys = false;
		[EditorFoldout("Next Type", "Select the key used to select the next type.", ""),
		EditorEndFoldout(),
		EditorCondition("useTypeKeys", true)]
		public AudioInputSelection nextTypeKey = new AudioInputSelection(UIBoxAudioType.Cursor);
		[EditorFoldout("Previous Type", "Select the key used to select the previous type.", ""),
		EditorEndFoldout(2),
		EditorEndCondition()]
		public AudioInputSelection prevTypeKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		protected int currentIndex = 0;

		protected V allTypeDummy;

		public MenuTypeSettings()
		{

		}

		public virtual V GetDescriptionContent(int index)
		{
			// Gives default for the 'All' entry, since that entry is a blank instance; an index
			// outside the list throws.
			return	types[index]!=null && !this.IsAllType(types[index]) ?
						types[index] :
						default(V);
		}

		public virtual int CurrentIndex
		{
			get
			{
				return this.currentIndex;
			}

			set
			{
				this.currentIndex = value;
			}
		}
		public virtual void LimitIndex(int max)
		{
			ValueHelper.Limit(ref this.currentIndex, 0, max);
		}

		public virtual List<V> Types
		{
			get
			{
				return this.types;
			}
			set
			{
				types = value;
			}
		}

		public virtual V CurrentType
		{
			get
			{
				// A missing list or an index outside it, including a negative one, gives default
				// instead of throwing.
				return	this.types!=null && this.currentIndex>=0 && this.currentIndex<this.types.Count ?
							this.types[this.currentIndex] :
							default(V);
			}
		}

		public virtual V StartParentType
		{
			get
			{
				// Null unless the option is on and an asset is selected; a null parent makes
				// CreateTypeList work from the top level.
				return	setStartParentType && startParentType.StoredAsset!=null ?
							startParentType.StoredAsset.Settings :
							default(V);
			}
		}

		public virtual V CurrentParentType
		{
			get
			{
				return this.currentParentType;
			}

			set
			{
				this.currentParentType = value;
			}
		}

		public virtual bool IsAllType(V type)
		{
			// Compares by reference with the dummy from AddAllType; before the first dummy exists
			// no type counts as 'All'.
			return	this.allTypeDummy!=null && this.allTypeDummy==type;
		}

		public virtual void ReplaceTypeContent(bool isMerged, UIContent title,
			 UIContent message)
		{
			// Merged lists show data from several types, so the placeholders are filled without a
			// type.
			if (isMerged)
			{
				if (title!=null)
				{
					title.ReplaceContent(null);
				}
				if (message!=null)
				{
					message.ReplaceContent(null);
				}
			}
			else
			{
				V type = this.CurrentType;
				// For the 'All' entry the name comes from the 'All' button content, and the other
				// placeholders are filled without a type.
				if (this.IsAllType(type))
				{
					if (title!=null)
					{
						// replace the <name> part by the 'All' button name
						title.Replace("<name>", allTypeButton.GetContent());
						title.ReplaceContent(null);
					}
					if (message!=null)
					{
						// replace the <name> part by the 'All' button name
						message.Replace("<name>", allTypeButton.GetContent());
						message.ReplaceContent(null);
					}
				}
				else
				{
					if (title!=null)
					{
						title.ReplaceContent(type);
					}
					if (message!=null)
					{
						message.ReplaceContent(type);
					}
				}
			}
		}

		public virtual void SetStartParentType()
		{
			this.currentParentType = this.StartParentType;
		}

		public virtual int UseTypeChangeKeys(IUIBox origin, int inputID)
		{
			// Returns 1 for next, -1 for previous and 0 when keys are off or neither is pressed;
			// next wins if both are pressed.
			if (this.useTypeKeys)
			{
				if (this.nextTypeKey.GetButton(origin, inputID))
				{
					return 1;
				}
				else if (this.prevTypeKey.GetButton(origin, inputID))
				{
					return -1;
				}
			}
			return 0;
		}

		public virtual void SortTypes()
		{
			if (this.types!=null)
			{
				this.typeSorter.Sort<V>(ref this.types);
			}
		}

		public virtual void CreateTypeList(bool isBoxDisplay, ISubTypeHandler<T,V> typeHandler, GenericAssetListSettings<T,V> assetList, 
			List<int> overrideTypes = null)
		{
			// Marks that the list came from availableType, which changes how parent and sub types
			// are filtered below.
			bool addParentTypes = false;
			if (overrideTypes!=null)
			{
				this.types = new List<V>();
				for (int i=0; i<overrideTypes.Count; i++)
				{
					V type = assetList.Get(overrideTypes[i]);
					// Hidden types and types the handler doesn't report are skipped.
					if (!type.hidden && typeHandler.HasType(isBoxDisplay || this.mergeSubTypes, type, false))
					{
						this.types.Add(type);
					}
				}
			}
			else
			{
				if (this.allTypes)
				{
					if (this.showEmptyTypes)
					{
						this.types = new List<V>();
						for (int i=0; i<assetList.Count; i++)
						{
							V type = assetList.Get(i);
							// With merged sub types only children of the current parent are
							// listed, or root types when there is no parent; otherwise every
							// visible type is kept.
							if (!type.hidden && (!this.mergeSubTypes || (this.currentParentType==null ? 
								!type.isSubType : this.currentParentType==type.ParentType)))
							{
								this.types.Add(type);
							}
						}
					}
					else
					{
						// Without empty types the handler provides the list, using the parent
						// overload for box display or merged sub types.
						this.types = isBoxDisplay || this.mergeSubTypes ?
							typeHandler.GetTypes(this.currentParentType) : typeHandler.GetTypes();
						for (int i=0; i<this.types.Count; i++)
						{
							if (this.types[i].hidden)
							{
								// The index steps back after a removal so the element that moved
								// into this slot isn't skipped.
								this.types.RemoveAt(i--);
							}
						}
					}
				}
				else
				{
					bool containsCurrentType = false;
					addParentTypes = true;
					this.types = new List<V>();
					for (int i=0; i<this.availableType.Length; i++)
					{
						// Unset entries are ignored; unless empty types are shown, a type must be
						// reported by the handler.
						if (this.availableType[i].StoredAsset!=null && (this.showEmptyTypes || 
							typeHandler.HasType(isBoxDisplay || this.mergeSubTypes, this.availableType[i].StoredAsset.Settings, false)))
						{
							if (this.currentParentType!=null && 
								this.currentParentType==this.availableType[i].StoredAsset.Settings)
							{
								containsCurrentType = true;
							}
							this.types.Add(this.availableType[i].StoredAsset.Settings);
						}
					}

					// If the current parent isn't among the listed types and isn't the start
					// parent, it is reset so the list returns to the top level.
					if (!containsCurrentType && this.currentParentType!=null && 
						this.currentParentType!=this.StartParentType)
					{
						this.currentParentType = default(V);
					}
				}
			}
			if (this.currentParentType==null)
			{
				// At the top level of an unmerged box display sub types are dropped; for a
				// configured list that means any type that is a sub type of another configured
				// type.
				if (isBoxDisplay && !this.mergeSubTypes)
				{
					for (int i=0; i<this.types.Count; i++)
					{
						if (this.types[i]!=null)
						{
							if (addParentTypes)
							{
								for (int j=0; j<this.availableType.Length; j++)
								{
									// E.g. with configured types A and its sub type B, B is
									// removed and A stays.
									if (this.availableType[j].StoredAsset!=null &&
										this.types[i].IsSubTypeOf(availableType[j].StoredAsset.Settings))
									{
										this.types.RemoveAt(i--);
										break;
									}
								}
							}
							else
							{
								if (this.types[i].ParentType!=null &&
									!typeHandler.HasType(false, this.currentParentType, false))
								{
									this.types.RemoveAt(i--);
								}
							}
						}
					}
				}
			}
			else if ((this.mergeSubTypes ? !addParentTypes : isBoxDisplay))
			{
				// Inside a parent, for box display or merged handler lists, only direct children
				// stay, plus the parent itself when the handler reports it.
				for (int i=0; i<this.types.Count; i++)
				{
					if (this.types[i]!=null && this.types[i].ParentType!=this.currentParentType &&
						(this.types[i]!=this.currentParentType || 
						!typeHandler.HasType(false, this.currentParentType, false)))
					{
						this.types.RemoveAt(i--);
					}
				}
			}

			// Sorting runs before the 'All' entry is added, so that entry keeps its first or last
			// position.
			this.typeSorter.Sort<V>(ref this.types);

			this.AddAllType();
		}

		public virtual void AddAllType()
		{
			// Only added at the start level, so a sub type list opened inside it gets no 'All'
			// entry.
			if (this.addAllTypeChoice && this.currentParentType==this.StartParentType)
			{
				// The dummy is created once and reused, so IsAllType finds it by reference across
				// rebuilds.
				if (this.allTypeDummy==null)
				{
					this.allTypeDummy = new V();
				}
				if (this.allTypeChoiceFirst)
				{
					this.types.Insert(0, this.allTypeDummy);
				}
				else
				{
					this.types.Add(allTypeDummy);
				}
			}
		}
	}
}
