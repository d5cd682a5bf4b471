using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
#if ORK_UI
using VeldaRia.Makinom.UI;
#endif
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Components
{
  #if ORK_UI
  /// <summary>
  /// Research Tree UI Component Script (Multi)
  /// 
  /// Sets up the Unity UI research item buttons
  /// based on the set research trees.
  /// </summary>
  [AddComponentMenu("ORK Framework/UI/Research/UI Research Tree (Multi)")]
  public class UIResearchTreeMultiComponent :
              SerializedBehaviour<UIResearchTreeMultiComponent.Settings>,
              UI.IUIResearchTree, IUIBoxExtension
  {
    #region Properties
    #region protected
    /// <summary>
    /// UI box component.
    /// </summary>
    protected UIBoxComponent box;
    /// <summary>
    /// Research tree source.
    /// </summary>
    protected UI.IUIResearchTreeSource source;
    /// <summary>
    /// Used research tree settings.
    /// </summary>
    protected Dictionary<ResearchTreeSetting, ResearchTree> researchTrees;
    /// <summary>
    /// Used buttons that can be selected.
    /// </summary>
    protected List<UIResearchItemButtonInput> inputs;
    #endregion
    #endregion

    #region functions
    #region public
    /// <summary>
    /// Initializes the script.
    /// </summary>
    /// <param name="box">The dialog's UI box.</param>
    public virtual void Init(IUIBox box)
    {
      this.box = box as UIBoxComponent;
    }

    /// <summary>
    /// Set source.
    /// </summary>
    /// <param name="source">Contents source.</param>
    public virtual void SetSource(UI.IUIResearchTreeSource source)
    {
      this.source = source;
    }
    /// <summary>
    /// Set research tree.
    /// </summary>
    /// <param name="researchTree">Research tree.</param>
    public virtual void SetResearchTree(ResearchTree researchTree)
    {
      if (researchTree != null)
      {
        this.researchTrees = new Dictionary<ResearchTreeSetting, ResearchTree>();
        this.researchTrees.Add(researchTree.Setting, researchTree);
      }
      else
      {
        this.researchTrees = null;
      }
      
      this.UpdateInputs();
    }
    /// <summary>
    /// Set research trees (multiple).
    /// </summary>
    /// <param name="researchTrees">Research trees.</param>
    public virtual void SetResearchTrees(List<ResearchTree> researchTrees)
    {
      if (researchTrees != null)
      {
        this.researchTrees = new Dictionary<ResearchTreeSetting, ResearchTree>();
        for (int i = 0; i < researchTrees.Count; ++i)
        {
          this.researchTrees.Add(researchTrees[i].Setting, researchTrees[i]);
        }
      }
      else
      {
        this.researchTrees = null;
      }

      this.UpdateInputs();
    }
    #endregion

    #region protected
    /// <summary>
    /// Update buttons.
    /// </summary>
    protected virtual void UpdateInputs()
    {
      if (this.box != null && this.source != null
      && this.researchTrees != null)
      {
        for (int i = 0; i < this.settings.treeCreator.Length; ++i)
        {
          if (this.settings.treeCreator[i].contentProvider != null
          && this.settings.treeCreator[i].researchTree.StoredAsset != null)
          {
            ResearchTree tree = null;
            if (this.researchTrees.TryGetValue(
                      this.settings.treeCreator[i].researchTree.StoredAsset.Settings,
                      out tree))
            {
              this.settings.treeCreator[i].contentProvider.ForceUserUpdate(tree);
            }
            else
            {
              this.settings.treeCreator[i].contentProvider.User = null;
            }
          }
        }

        ArrayHelper.GetBlank(ref this.inputs);

        for (int i = 0; i < this.settings.button.Length; ++i)
        {
          if (this.settings.button[i].button != null)
          {
            ResearchTree tree = null;
            var c = this.settings.button[i].researchTree.StoredAsset != null
            && this.researchTrees.TryGetValue(
                      this.settings.button[i].researchTree.StoredAsset.Settings,
                      out tree) ?
                this.source.GetItemButtonContent(
                            tree.GetItem(
                                this.settings.button[i].researchItem))
              : null;
            if (c != null)
            {
              this.settings.button[i].button.gameObject.SetActive(true);
              this.settings.button[i].button.Init(this.box, this.inputs.Count);
              this.settings.button[i].button.SetContent(c, null);

              this.inputs.Add(this.settings.button[i].button);
            }
            else
            {
              this.settings.button[i].button.SetContent(null, null);
              this.settings.button[i].button.gameObject.SetActive(false);
            }
          }
        }

        this.box.SetInputList<UIResearchItemButtonInput>(this.inputs);
      }
    }// UpdateInputs()
    #endregion
    #endregion

    #region types
    #region Settings
		/// <summary>
		/// UI Research tree multi settings.
		/// </summary>
    #if MAKINOM_INCLUDE_GUID && MAKINOM_GUID
    #pragma warning disable 2002
    [Makinom.Guid("ORK.UIResearchTreeMulti.S")]
    #pragma warning restore 2002
    #endif
    public class Settings : BaseData
    {
      ///<summary>Use this to generate the research trees.</summary>
			[EditorHide]
			[EditorArray("Add Tree Creator Setup",
				  "Adds a research tree creation setup.", 
				  "", "Remove", "Removes this research tree creation setup.", "",
				  isCopy = true, isMove = true, noRemoveCount = 1,
					foldout = true,
				  foldoutText = new string[]{"Tree Creator", 
				    "Define the research tree, used prefabs and other creation settings.\n"
            + "Only used for creating the tree structure in the editor.", ""}
        )]
      public UI.UIResearchTreeCreator[] treeCreator =
                      new UI.UIResearchTreeCreator[]{
                            new UI.UIResearchTreeCreator()
                          };
      ///<summary>Keep already created buttons/lines.
      ///The buttons/lines will remain at their current positions.</summary>
			[EditorHelp("Keep Setup", "Keep already created buttons/lines.\nThe buttons/lines will remain at their current positions.")]
			[EditorSeparator]
      [EditorHide]
      public bool keepSetup = true;

      ///<summary>Assigned buttons for every research item in the referenced trees.</summary>
      [EditorFoldout("Research Item Buttons",
                     "The research item buttons used by this research tree UI.\n"
                   + "It's recommended to use the tree creator settings to create "
                   + "the buttons instead of adding/changing them manually.",
                     initialState = false)]
      [EditorEndFoldout]
			[EditorArray("Add Research Item Button",
				  "Adds a research item button.", 
				  "", "Remove", "Removes this research item button.", "",
				  isCopy = true, isMove = true,
					foldout = true,
				  foldoutText = new string[]{"Research Item Button", 
                  "Define the research tree/item and button "
                  + "component used for this research item button.", ""}
        )]
      public UI.UIResearchMultiButtonSettings[] button =
                            new UI.UIResearchMultiButtonSettings[0];

      /// <summary>
      /// Returns the assigned button component for the given research item.
      /// </summary>
      /// <param name="item">Research item.</param>
      /// <returns>Button component, null if not assigned.</returns>
      public virtual UIResearchItemButtonInput GetForIndex(
                    UI.ResearchUIHelper.Info item)
      {
        for (int i = 0; i < this.button.Length; ++i)
        {
          if (this.button[i].researchTree.Is(item.tree)
          && this.button[i].researchItem == item.index)
          {
            return this.button[i].button;
          }
        }
        
        return null;
      }// GetForIndex()
    }// Settings
    #endregion Settings
    #endregion
  }// UIResearchTreeMultiComponent
  #endif
}
