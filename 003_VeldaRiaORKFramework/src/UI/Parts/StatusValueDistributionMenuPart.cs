/*
 * Lets the player distribute points among status values of the menu screen's combatant. Show
 * creates the UI box, loads the point pool with InitPoints, and builds one input content per entry
 * of input, with matching indexes. InputChanged updates the pool after each value change, pushes
 * the new limits to every input, redraws the text and publishes a status preview, which GetPreview
 * fills from the inputs. Accepting can pass through a question dialogue. With acceptClose the
 * values are written in BoxClosed after the screen closes; otherwise they are written at once and
 * the pool is reloaded. The preview is cleared on close, cancel and accept.
 */
namespace VeldaRia.ORKFramework.UI.Parts
{
	using UnityEngine;
	using System.Collections.Generic;

	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;

	using UI;
	using UI.Parts;

	[EditorSettingInfo("Status Value Distribution", "Displays defined status values and allows distributing points.")]
	public class StatusValueDistributionMenuPart: BaseMenuPart, IUIBoxControl,
	                                              IUIBoxInput, IUIBoxInputChanged, IPreviewable, IContent {
		[EditorHelp("UI Box", "The UI box used to display the menu.\n\nUI box schematics will use the user " +
					"(combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorSeparator()]
		public UIBoxLayoutSelection uiBox=new UIBoxLayoutSelection();
		[EditorHelp("Show Portrait", "Show a portrait of the combatant.", "")]
		public bool showPortrait=false;
        [EditorHelp("Portrait Type", "Select the portrait type that will be displayed.", "")]
        [EditorCondition("showPortrait",true), EditorEndCondition(), EditorAutoInit()]
        public AssetSelection <PortraitTypeAsset> portraitType;
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator()]
		public bool useTitle=false;
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Points:\n<points> = remaining points, <pointsmax> = max/start points, <pointsspent> = spent points\n"+
		 	"Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"+
		 	"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"+
		 	"Class:\n<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n"+
		 	"<level> = level, <classlevel> = class level")]
		[EditorCondition("useTitle",true), EditorEndCondition()]
		[EditorAutoInit()]
		[EditorLanguageExport("Title")]
		public Content title;
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Points:\n<points> = remaining points, <pointsmax> = max/start points, <pointsspent> = spent points\n"+
				 "Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"+
				 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"+
				 "Class:\n<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n"+
				 "<level> = level, <classlevel> = class level")]
		public Content message = new Content();
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState=false)]
		[EditorEndFoldout()]
		public Headers headers = new Headers();
		[EditorFoldout("Distribution Points", "Define the points that are available for distribution.", "")]
		[EditorEndFoldout()]
		public StatusValueDistributionPoints distributionPoints=new StatusValueDistributionPoints();
		[EditorFoldout("Accept Question Dialogue", "Optionally display an accept question dialogue to ask " +
					   "if the player wants to use the status distribution.", "")]
		[EditorHelp("Show Accept Question", "A question dialogue will be displayed when accepting the status distribution.", "")]
		public bool showAcceptQuestion=false;
		[EditorEndFoldout()]
		[EditorCondition("showAcceptQuestion",true), EditorEndCondition()]
		[EditorAutoInit()]
		public QuestionControl acceptQuestion;
		[EditorHelp("Accept Close", "Accepting the status changes will close the menu screen.\n" +
				"If disabled, accept will only confirm the changes and doesn't close the menu screen.")]
		[EditorTitleLabel("Input Settings"), EditorSeparator()]
		public bool acceptClose=true;
		[EditorHelp("Allow Cancel", "The value input can be canceled using the cancel button.", "")]
		public bool allowCancel=false;
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the cursor is over a status value input.", "")]
		public bool enableTooltip=false;
		[EditorArray("Add Status Value Input", "Adds a status value input to this dialogue.", "",
						 "Remove", "Removes this status value input from the dialogue.", "",
						 foldout=true,foldoutText=new string[] {
					"Status Value Input", "Define the status value that will be used.", ""}, isCopy=true, isMove=true,
					 noRemoveCount=1)]
		public StatusValueDistributionInputOption <GameObjectSelection>[] input=new StatusValueDistributionInputOption
				<GameObjectSelection>[] {
			new StatusValueDistributionInputOption <GameObjectSelection>()
		};
		
		protected IUIBox box;
		
		/// <summary>
		/// Parallel to input by index. It is null when no content is built, and most callbacks
		/// check for that before touching it.
		/// </summary>
		protected List <UIInputContent> valueInputs;
		
		/// <summary>
		/// Set only by an accepted distribution with acceptClose. BoxClosed reads it to decide
		/// whether to write values, and it is reset in Show and BoxClosed.
		/// </summary>
		protected bool changeAccepted=false;
		
		/// <summary>
		/// Points still unspent. InputChanged clamps it so it never exceeds maxPoints.
		/// </summary>
		protected int availablePoints=0;
		
		/// <summary>
		/// Starts equal to initialPoints. InputChanged can lower it when a decreasable value moves
		/// below its initial value.
		/// </summary>
		protected int maxPoints=0;
		
		/// <summary>
		/// The pool loaded by InitPoints. SetNewValues consumes the difference between it and
		/// availablePoints.
		/// </summary>
		protected int initialPoints=0;
		
		public bool CanAccept { get {
			// Needs some change (availablePoints differs from maxPoints), and with useAllPoints
			// the pool must be empty. With max 10: available 10 gives false, available 3 with
			// useAllPoints gives false, and available 0 gives true.
			return(availablePoints!=maxPoints && (!distributionPoints.useAllPoints || availablePoints==0));
		}}
		
		public override bool Controlable { get {
			// Reports controllable exactly while the box is open.
			return(IsOpened);
		} set {
			if(box!=null)
			{
				box.IsControlable=value;
			}
		}}
		
		public override bool IsOpened { get {
			return(box!=null && box.IsOpen);
		}}
		
		public override bool IsClosed { get {
			return(box==null);
		}}
		
		public virtual bool Tick(IUIBox origin)
		{
			return(false);
		}
		
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return(false);
		}
		
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return(false);
		}
		
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		
		public override void Close(bool closeImmediately)
		{
			if(UIBoxSetting.IsActive(box))
			{
				if(closeImmediately)
				{
					// An immediate close drops the inputs without writing any values.
					ORK.Game.Previews.Preview=null;
					box.Control=null;
					box.CloseImmediately();
					
					box=null;
					valueInputs=null;
				}
				else
				{
					box.Close();
				}
			}
		}
		
		public virtual void BoxClosed(IUIBox origin)
		{
			ORK.Game.Previews.Preview=null;
			box=null;
			
			// Values are written only when this close follows an accept with acceptClose. Cancels
			// and other closes discard the distribution.
			if(screen!=null && screen.Combatant!=null && valueInputs!=null && changeAccepted && acceptClose)
			{
				SetNewValues();
			}
			
			valueInputs=null;
			changeAccepted=false;
		}
		
		public virtual void FocusGained(IUIBox origin)
		{
		}
		
		public virtual void FocusLost(IUIBox origin)
		{
		}
		
		public override bool FocusFirst()
		{
			if(box!=null)
			{
				box.RequestFocus();
				return(true);
			}
			
			return(false);
		}
		
		public override bool IsFocused()
		{
			return(box!=null && box.IsFocused);
		}
		
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			// If any input acts as an accept or cancel input, both box buttons are hidden
			// together.
			for(int i=0; i<input.Length; i++)
			{
				if(input[i].settings.IsAccept || input[i].settings.IsCancel)
				{
					return(false);
				}
			}
			
			return(true);
		}
		
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return(CanAccept);
		}
		
		public virtual void Accepted(IUIBox origin)
		{
			if(CanAccept)
			{
				ShowAcceptQuestion();
			}
		}
		
		/// <summary>
		/// True when an accept input claims acceptance exclusively. Accept events from ordinary
		/// inputs are then ignored.
		/// </summary>
		protected virtual bool HasLimitAcceptInput()
		{
			for(int i=0; i<input.Length; i++)
			{
				if(input[i].settings.IsAccept && input[i].settings.AcceptOnlyHere)
				{
					return(true);
				}
			}
			
			return(false);
		}
		
		protected virtual void ShowAcceptQuestion()
		{
			// The question appears only when enabled and there was a pool to distribute. Otherwise
			// the distribution is treated as accepted directly.
			if(showAcceptQuestion && maxPoints>0)
			{
				acceptQuestion.Show(screen.Combatant.GetName(), screen.InputID, AcceptQuestionClosed);
			}
			else
			{
				AcceptQuestionClosed(true);
			}
		}
		
		protected void AcceptQuestionClosed(bool accepted)
		{
			if(accepted)
			{
				ORK.Game.Previews.Preview=null;
				// With acceptClose, the flag is set and the screen is closed, and BoxClosed writes
				// the values. Otherwise the values are written now, the pool is reloaded after
				// consumption, and a refresh rebuilds the inputs.
				if(acceptClose)
				{
					changeAccepted=true;
					screen.Close();
				}
				else
				{
					SetNewValues();
					InitPoints();
					MarkRefresh();
				}
			}
		}
		
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			for(int i=0; i<input.Length; i++)
			{
				if(input[i].settings.IsAccept || input[i].settings.IsCancel)
				{
					return(false);
				}
			}
			
			return(true);
		}
		
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return(allowCancel);
		}
		
		public virtual void Canceled(IUIBox origin)
		{
			// A cancel input marked CancelOnlyHere disables the box's own cancel.
			if(allowCancel && !HasLimitCancelInput())
			{
				origin.BoxSettings.Audio.PlayCancel();
				ORK.Game.Previews.Preview=null;
				screen.Close();
			}
		}
		
		protected virtual bool HasLimitCancelInput()
		{
			for(int i=0; i<input.Length; i++)
			{
				if(input[i].settings.IsCancel && input[i].settings.CancelOnlyHere)
				{
					return(true);
				}
			}
			
			return(false);
		}
		
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Cancel inputs close the screen if allowed. Other inputs trigger accept only when
			// CanAccept holds and the input is an accept input or no exclusive accept input
			// exists.
			if(valueInputs!=null && index>=0 && index<input.Length)
			{
				if(input[index].settings.IsCancel)
				{
					if(allowCancel)
					{
						ORK.Game.Previews.Preview=null;
						screen.Close();
					}
				}
				else if(CanAccept)
				{
					if(input[index].settings.IsAccept || !HasLimitAcceptInput())
					{
						ShowAcceptQuestion();
					}
				}
			}
		}
		
		public virtual void InputSelected(IUIBox origin, int index)
		{
		}
		
		public virtual void InputChanged(IUIBox origin, int index)
		{
			if(valueInputs!=null && index>=0 && index<input.Length)
			{
				// accept input
				if(input[index].settings.IsAccept)
				{
					if(CanAccept)
					{
						ShowAcceptQuestion();
					}
				}
				// cancel input
				else if(input[index].settings.IsCancel)
				{
					if(allowCancel)
					{
						ORK.Game.Previews.Preview=null;
						screen.Close();
					}
				}
				else
				{
					UIStatusValueInputContent value=valueInputs[index] as UIStatusValueInputContent;
					if(value!=null)
					{
						int availableChange=0;
						// The returned change is subtracted from the pool. For example, available
						// 5 with change 2 leaves 3. When the input CanDecrease, availableChange
						// also lowers maxPoints for moves below the initial value or back from
						// below it.
						int change=value.GetChangeInPoints(ref availableChange);
						
						availablePoints-=change;
						if(input[index].settings.CanDecrease)
						{
							if(change<0 && value.Value<value.InitialValue)
							{
								// changed to < base value, reduce available points
								maxPoints-=availableChange;
							}
							else if(change>0 && value.LastChangeValue<value.InitialValue)
							{
								// changed from < base value, increase available points
								maxPoints-=availableChange;
							}
						}
						
						// Clamps the pool to the ceiling. For example, max 8 with available 9
						// becomes 8.
						if(availablePoints>maxPoints)
						{
							// too much points distributed, remove
							availablePoints=maxPoints;
						}
						
						// The pool is shared, so the new limits go to every input, not just the
						// one that changed.
						bool canIncrease=(availablePoints<maxPoints);
						bool canDecrease=(availablePoints>0);
						for(int i=0; i<input.Length; i++)
						{
							input[i].settings.UpdateInput(screen.Combatant.Call, valueInputs[i],
										screen.Combatant, canIncrease, canDecrease, availablePoints, CanAccept, allowCancel);
						}
						
						UpdateContent();
					}
					
					// set previews
					ORK.Game.Previews.Preview=null;
					ORK.Game.Previews.Preview=new PreviewSelection(screen.Combatant, null, this, false);
				}
			}
		}
		
		public override void Refresh()
		{
			markRefresh=false;
			Show();
		}
		
		public override void Show(MenuScreen s)
		{
			screen=s;
			Show();
		}
		
		public void Show()
		{
			// Every Show resets the pool and rebuilds the inputs, so Refresh and a combatant
			// change discard an unfinished distribution.
			ORK.Game.Previews.Preview=null;
			changeAccepted=false;
			
			if(box==null || box.IsClosingOrClosed)
			{
				box=uiBox.Create();
				if(box!=null)
				{
					box.Control=this;
					box.InPause=screen.pauseGame;
				}
			}
			
			if(box!=null)
			{
				InitPoints();
				UpdateContent();
				
				bool canIncrease=(availablePoints<maxPoints);
				bool canDecrease=(availablePoints>0);
				valueInputs=new List <UIInputContent> ();
				
				for(int i=0; i<input.Length; i++)
				{
					valueInputs.Add(input[i].settings.GetContent(screen.Combatant.Call, screen.Combatant, enableTooltip,
							 	canIncrease, canDecrease, availablePoints, CanAccept, allowCancel));
				}
				// Box schematics run with the screen's combatant as context.
				box.SchematicContext=screen.Combatant;
				box.SetHeaderContent(headers.GetContent());
				box.SetInputs(valueInputs);
				box.SelectedIndex=0;
				
				if(showPortrait)
				{
					IPortrait portrait=screen.Combatant.UI.GetPortrait(portraitType);
					if(portrait!=null)
					{
						box.SetPortrait(new UIPortrait(portrait));
					}
				}
				
				box.Open();
			}
		}
		
		protected virtual void UpdateContent()
		{
			if(box!=null)
			{
				UIContent titleContent=null;
				if(useTitle)
				{
					titleContent=title.GetContent();
					UpdateContent(titleContent);
				}
				UIContent messageContent=message.GetContent();
				UpdateContent(messageContent);
				box.SetContent(titleContent, messageContent);
			}
		}
		
		protected virtual void UpdateContent(UIContent content)
		{
			content.ReplaceContent(screen.Combatant);
			content.ReplaceContent(screen.Combatant.Class.Current, "<classname>","<classshortname>",
									"<classdescription>","<classicon>","<classcustomcontent=","","","","","");
			// Text placeholders are filled from the combatant, its current class and the pool.
			// <pointsspent> is max minus available, so max 10 with available 4 shows 6.
			content.Replace("<level>", screen.Combatant.Status.LevelFormatted);
			content.Replace("<classlevel>", screen.Combatant.Class.LevelFormatted);
			
			content.Replace("<pointsspent>", ORK.TextDisplaySettings.numberFormatting.FormatInt(
																		maxPoints-availablePoints));
			content.Replace("<pointsmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(
																		maxPoints));
			content.Replace("<points>", ORK.TextDisplaySettings.numberFormatting.FormatInt(
																		availablePoints));
		}
		
		public override void ChangeCombatant(Combatant old)
		{
			// The part is rebuilt for the new combatant on the next refresh.
			MarkRefresh();
		}
		
		protected virtual void InitPoints()
		{
			if(screen!=null && screen.Combatant!=null)
			{
				// All three counters start from the same value. Without a screen combatant they
				// keep their previous values.
				initialPoints=distributionPoints.GetAvailablePoints(screen.Combatant);
				maxPoints=initialPoints;
				availablePoints=initialPoints;
			}
		}
		
		protected virtual void SetNewValues()
		{
			if(screen!=null && screen.Combatant!=null && valueInputs!=null)
			{
				for(int i=0; i<input.Length; i++)
				{
					input[i].settings.SetNewValue(screen.Combatant.Call, valueInputs[i], screen.Combatant);
				}
				
				// Consumes the points spent since loading, so initial 10 with available 4 consumes
				// 6. The status is then marked for reset.
				distributionPoints.ConsumePoints(initialPoints-availablePoints, screen.Combatant);
				screen.Combatant.Status.MarkResetStatus();
			}
		}
		
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview preview=null;
			// Returns null for any other combatant or when no inputs exist. Each input adds its
			// pending change to previewInfo before the status changes are computed.
			if(valueInputs!=null && screen.Combatant==combatant)
			{
				StatusPreviewInformation previewInfo=new StatusPreviewInformation(combatant);
				
				for(int i=0; i<input.Length; i++)
				{
					input[i].settings.GetPreview(screen.Combatant.Call, valueInputs[i],
												screen.Combatant, previewInfo);
				}
				
				combatant.Status.GetStatusChanges(ref previewInfo);
				preview=combatant.Status.GetPreviewChanges(previewInfo);
				preview.statusChanges.CheckStatusValues();
			}
			
			return(preview);
		}
		
		/// <summary>
		/// The IContent members give this part no name, description, icon or custom content of its
		/// own.
		/// </summary>
		public int ID { get { return(-1); } }
		public string GetName() { return(""); }
		public string GetShortName() { return(""); }
		public string GetDescription() { return(""); }
		public string GetIconTextCode() { return(""); }
		public Texture GetIconTexture() { return(null); }
		public virtual Sprite GetIconSprite() { return(null); }
		public virtual string GetCustomContent(string contentKey) { return(""); }
	}
}
