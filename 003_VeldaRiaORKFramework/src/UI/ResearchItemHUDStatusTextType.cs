using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shows a research item's content, progress, research count and costs, only in the states
	/// enabled below.
	/// </summary>
	[EditorSettingInfo("Research Item", "Displays a research item's information.")]
	public class ResearchItemHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Show Unresearched", "Show this content if the displayed research item is unresearched.")]
		public bool showUnresearched = true;
		[EditorHelp("Show In Research", "Show this content if the displayed research item is in research.")]
		public bool showInResearch = true;
		[EditorHelp("Show Researched", "Show this content if the displayed research item is researched.")]
		public bool showResearched = true;
		[EditorHelp("Show Complete", "Show this content if the displayed research item is complete.")]
		public bool showComplete = true;
		[EditorHelp("Use Content Icon", "Use the icon of the research item.")]
		[EditorSeparator]
		public bool useContentIcon = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Research Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Progress:\n" +
			"<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n" +
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n" +
			"Research Count/Costs:\n" +
			"<researchcount> = research count, <researchcountmax> = max research count (limit)\n" +
			"<usecosts> = research costs")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name>");
		

		/// <summary>
		/// Gets the displayed text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}


		/// <summary>
		/// Gets the text content for the selected data call and language of this type.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <returns>The content.</returns>
		public override UIText GetContent(DataCall call)
		{
			ResearchItem researchItem = call.User as ResearchItem;
			// If the item is not in an enabled state, null is returned, which hides the content.
			if(researchItem != null &&
				researchItem.CheckState(this.showUnresearched, this.showInResearch, this.showResearched, this.showComplete))
			{
				UIText r = this.text.Current;
				
				if(this.useContentIcon)
				{
					r.UseContentIcons(researchItem);
				}
				
				r.ReplaceContent(researchItem);
				
				researchItem.ReplaceProgressCounts(r);
				
				// Costs are evaluated for the owner of the research tree's handler.
				r.Replace("<usecosts>", researchItem.Setting.GetCostString(
					researchItem.ResearchTree.Handler.Owner));
				
				r.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				
				return r;
			}
			return null;
		}
		
		
		/// <summary>
		/// Registers the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		/// <param name="isTimeUpdate">Updates each frame on next update?</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			
			ResearchItem researchItem = call.User as ResearchItem;
			if(researchItem != null)
			{
				// Only progress and count codes and the state-dependent visibility change with the item,
				// so other texts do not subscribe.
				if(this.text.Current.text.Contains("<progress") || this.text.Current.text.Contains("<researchcount") ||
					!this.showUnresearched || !this.showInResearch || !this.showResearched || !this.showComplete)
				{
					researchItem.Changed += notify;
				}
			}
		}
		
		
		/// <summary>
		/// Unregisters the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);
			
			ResearchItem researchItem = call.User as ResearchItem;
			if(researchItem != null)
			{
				// Uses the same condition as Register so that the subscription is removed exactly
				// when it was added.
				if(this.text.Current.text.Contains("<progress") || this.text.Current.text.Contains("<researchcount") ||
					!this.showUnresearched || !this.showInResearch || !this.showResearched || !this.showComplete)
				{
					researchItem.Changed -= notify;
				}
			}
		}
	}
}
