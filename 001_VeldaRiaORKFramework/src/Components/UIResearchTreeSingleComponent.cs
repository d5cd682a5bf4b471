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
  /// Research Tree UI Component Script (Single)
  /// 
  /// Sets up the Unity UI research item buttons based on the set research tree.
  /// </summary>
  [AddComponentMenu("ORK Framework/UI/Research/UI Research Tree (Single)")]
  public class UIResearchTreeSingleComponent : SerializedBehaviour<UIResearchTreeSingleComponent.Settings>,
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
    /// Used research tree setting.
    /// </summary>
    protected ResearchTree researchTree;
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
      this.researchTree = researchTree;
      this.UpdateInputs();
    }
    /// <summary>
    /// Set research trees (multiple).
    /// </summary>
    /// <param name="researchTrees">Research trees.</param>
    public virtual void SetResearchTrees(List<ResearchTree> researchTrees)
    {
      this.researchTree = researchTrees != null && researchTrees.Count > 0 ? researchTrees[0] : null;
      this.UpdateInputs();
    }
    #endregion

    #region protected
    /// <summary>
    /// Update buttons.
    /// </summary>
    protected virtual void UpdateInputs()
    {
      if (this.box != null && this.source != null && this.researchTree != null)
      {
        if (this.settings.treeCreator.contentProvider != null)
        {
          this.settings.treeCreator.contentProvider.ForceUserUpdate(
                      this.researchTree);
        }
        ArrayHelper.GetBlank(ref this.inputs);

        for (int i = 0; i < this.settings.button.Length; ++i)
        {
          if (this.settings.button[i].button != null)
          {
            var c = this.source.GetItemButtonContent(
                          this.researchTree.GetItem(
                                      this.settings.button[i].index));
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
		/// UI Research tree single settings.
		/// </summary>
    #if MAKINOM_INCLUDE_GUID && MAKINOM_GUID
    #pragma warning disable 2002
    [Makinom.Guid("ORK.UIResearchTreeSingle.S")]
    #pragma warning restore 2002
    #endif
    public class Settings : BaseData
    {
      ///<summary>Use this to generate the research tree.</summary>
      [EditorHide]
      public UI.UIResearchTreeCreator treeCreator =
                      new UI.UIResearchTreeCreator();
      ///<summary>Keep already created buttons/lines.
      ///The buttons/lines will remain at their current positions.</summary>
			[EditorHelp("Keep Setup", "Keep already created buttons/lines.\nThe buttons/lines will remain at their current positions.")]
			[EditorSeparator]
      [EditorHide]
      public bool keepSetup = true;

      ///<summary>Assigned buttons for every research item in the referenced tree.</summary>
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
                  "Define the index and button component used for " +
                  "this research item button.", ""}
        )]
      public UI.UIResearchSingleButtonSettings[] button =
                                    new UI.UIResearchSingleButtonSettings[0];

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
          if (this.button[i].index == item.index)
          {
            return this.button[i].button;
          }
        }
        
        return null;
      }// GetForIndex()
    }// Settings
    #endregion Settings
    #endregion
  }// UIResearchTreeSingleComponent
  #endif
}
