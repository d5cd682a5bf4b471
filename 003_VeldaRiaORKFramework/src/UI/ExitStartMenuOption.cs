/*
 * Quits the application from the start menu, optionally after a question dialogue whose answer is
 * routed into CloseApplication.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Exit start menu option.
	/// </summary>
	[EditorSettingInfo("Exit", "Exits the game (i.e. closes the " +
		"application using 'Application.Quit').")]
	public class ExitStartMenuOption : BaseStartMenuOption
	{
		[EditorCondition("showCloseApplicationQuestion", true), 
			EditorEndCondition, EditorEndFoldout, EditorAutoInit]
		public QuestionControl closApplicationQuestion;
		
		[EditorHelp("Show Close Application Question", "Show a question" +
			" dialogue before closing the application.")]
		[EditorFoldout("Close Application Question", "Optionally display a question" +
			" dialogue before closing the application.")]
		public bool showCloseApplicationQuestion = false;
		
		public ExitStartMenuOption()
		{
		}
		
		public ExitStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Exit";
		}
		
		public override void Use()
		{
			if (this.showCloseApplicationQuestion)
			{
				// The question has an empty text and uses CloseApplication as its callback, so the
				// answer decides between quitting and showing the start menu again.
				this.closApplicationQuestion.Show("", Maki.Control.InputID, 
				                                  this.CloseApplication);
			}
			else
			{
				this.CloseApplication(true);
			}
		}

		/// <summary>
		/// A false answer reopens the start menu through ORK.StartMenu.menu.Show. The direct path
		/// in Use passes true and quits without asking.
		/// </summary>
		public virtual void CloseApplication(bool accepted)
		{
			if (accepted)
			{
				Application.Quit();
			}
			else
			{
				ORK.StartMenu.menu.Show();
			}
		}
	}
}
