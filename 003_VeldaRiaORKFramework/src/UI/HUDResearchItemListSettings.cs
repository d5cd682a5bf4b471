/*
 * Holds the filters for a HUD research item list and passes them to the research code that
 * collects the items. Six boolean flags each switch one research state on or off. Both
 * GetResearchItems overloads pass the flags on unchanged: one for a combatant's research and one
 * for a single research tree. With the defaults, only items currently in research are requested.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI {
	[Serializable]
	public class HUDResearchItemListSettings : BaseData {

        #region Public Variables
		#region UI Key

		[EditorHelp("UI Key", 
			"Define the key that identifies the used research item UI setup.\n" +
			"The research item UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
		[EditorSeparator]
		[EditorWidth(true)]
	    public string uiKey = "";
		
		#endregion
		#region Researchable Conditions
		
		[EditorHelp("Researchable", "Show research items that can be researched.", "")]
		[EditorSeparator]
        public bool addResearchable = false;

        [EditorHelp("Research Limit", "Show research items that can't be researched due to the research limit (but with valid costs and requirements).", "")]
        public bool addNotResearchableLimit = false;
        
        [EditorHelp("Costs Fail", "Show research items that can't be researched due to costs (but with valid requirements).", "")]
        public bool addNotResearchableCosts = false;
        
        [EditorHelp("Requirements Fail", "Show research items that can't be researched due to requirements.", "")]
        public bool addNotResearchableRequirements = false;
        
		[EditorHelp("In Research", "Show research items that are currently being researched.", "")]
		public bool addInResearch = true;

		[EditorHelp("Complete", "Show research items that are fully researched.", "")]
		public bool addComplete = false;
		
		#endregion
		#endregion

		#region Public Methods

		/*ssHelp
		 * \api{GetResearchItems(Combatant)}
		 * Gets a \api{System.Collections.Generic.List<strlink:VeldaRia/ORKFramework/ResearchItem>} of 
		 * all research items of the \apilink{Combatant} that match this settings.
		 */
        public virtual List<ResearchItem> GetResearchItems(Combatant combatant) {
            // The flags are passed by position, so their order here must match the GetItems
            // parameters: researchable, limit, costs, requirements, in research, complete.
            return combatant.Research.GetItems(addResearchable, addNotResearchableLimit, addNotResearchableCosts,
                addNotResearchableRequirements, addInResearch, addComplete);
        }
        /*ssHelp
		 * \api{GetResearchItems(ResearchTree)}
		 * Gets a \api{System.Collections.Generic.List<strlink:VeldaRia/ORKFramework/ResearchItem>} of 
		 * all research items of the \apilink{ResearchTree} that match this settings.
		 */
        public virtual List<ResearchItem> GetResearchItems(ResearchTree tree) {
            // The tree fills a fresh list through ref, so each call returns its own list and
            // nothing carries over between calls.
            var items = new List<ResearchItem>();
            tree.GetItems(ref items, addResearchable, addNotResearchableLimit, addNotResearchableCosts,
                addNotResearchableRequirements, addInResearch, addComplete);
            // An empty list comes back when the tree adds nothing, for example when every flag is
            // false.
            return items;
	    }

	    #endregion
	}
}
