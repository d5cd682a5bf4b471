using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Used to display a teleport selection dialogue.
	/// </summary>
	[EditorLanguageExport("Dialogue")]
	public class TeleportControl : BaseData
	{
		/// <summary>
		/// Runtime instance of the teleport selection.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<TeleportChoiceNode>, IUIBoxControl, IUIBoxInput
		{
			/// <summary>
			/// Current UI box.
			/// </summary>
			protected IUIBox box = null;

			/// <summary>
			/// Gets the input ID.
			/// </summary>
			/// <value>The input ID.</value>
			public int InputID
			{
				get
				{
					// Uses the schematic's input ID when running in a schematic, otherwise the
					// global control's ID.
					return this.schematic != null ? this.schematic.InputID : Maki.Control.InputID;
				}
			}
			/// <summary>
			/// Current teleport.
			/// </summary>
			private List<Teleport> teleports = null;
			/// <summary>
			/// Used audio source.
			/// </summary>
			protected AudioSource audioSource = null;

			/// <summary>
			/// Current selection.
			/// </summary>
			protected int current = -1;

			/// <summary>
			/// Dialogue is canceled.
			/// </summary>
			protected bool canceled = false;

			/// <summary>
			/// Initializes a new instance of the <see cref="Runtime"/> class.
			/// </summary>
			/// <param name="settings">Settings.</param>
			/// <param name="schematic">Schematic.</param>
			public Runtime(TeleportChoiceNode settings, Schematic schematic) : base(settings, schematic)
			{
			}

			/// <summary>
			/// Stops the dialogue.
			/// </summary>
			public override void Stop()
			{
				// Stopping while the box is open closes it as a cancel, so the schematic continues
				// on the cancel path.
				if(this.box != null && this.box.IsOpen == true)
				{
					this.canceled = true;
					this.box.Close();
				}
			}

			/// <summary>
			/// Tick called when focused by the UI box.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			/// <returns>If the schematic ticking should be blocked.</returns>
			public bool Tick(IUIBox origin)
			{
				return false;
			}

			/// <summary>
			/// Tick called when not focused by the UI box.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			/// <returns>If the schematic ticking should be blocked.</returns>
			public bool UnfocusedTick(IUIBox origin)
			{
				return false;
			}

			/// <summary>
			/// Tick called while controls are locked.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			/// <returns>If the schematic ticking should be blocked.</returns>
			public bool NotControlableTick(IUIBox origin)
			{
				return false;
			}

			/// <summary>
			/// Called when the UI box is opened.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void BoxOpened(IUIBox origin)
			{
			}

			/// <summary>
			/// Called when the UI box is closed.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void BoxClosed(IUIBox origin)
			{
				if(this.box == origin)
				{
					if(this.settings.dialogue.lockFocus)
					{
						Maki.UI.FocusBlocked = false;
					}
					// The box is removed from the schematic and cleared before the node finishes,
					// so later events from it no longer match this.box.
					this.schematic.RemoveUIBox(this.box);
					this.box = null;

					// Audio is stopped only when configured and a source was found in Show.
					if(this.settings.dialogue.useAudio && this.settings.dialogue.stopAudio && this.audioSource != null)
					{
						this.audioSource.Stop();
					}

					// A null teleport is the cancel button's slot, so selecting it takes the
					// cancel path like an explicit cancel.
					if(this.canceled || this.teleports[this.current] == null)
					{
						this.schematic.NodeFinished(this.settings.dialogue.cancelNext);
					}
					else
					{
						// The teleport is used before the schematic moves on to the next node.
						this.teleports[this.current].Use();
						this.schematic.NodeFinished(this.settings.next);
					}
				}
				else if(this.schematic != null)
				{
					this.schematic.RemoveUIBox(origin);
				}
			}

			/// <summary>
			/// Called when the focus is gained.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void FocusGained(IUIBox origin)
			{
			}

			/// <summary>
			/// Called when the focus is lost.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void FocusLost(IUIBox origin)
			{
			}

			/// <summary>
			/// Called when the out of box button (left mouse click) is clicked.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void OutOfBoxClicked(IUIBox origin)
			{
			}

			/// <summary>
			/// Gets a value indicating whether the <c>OK</c> button is visible.
			/// </summary>
			/// <returns><c>true</c> if the <c>OK</c> button is visible; otherwise, <c>false</c>.</returns>
			/// <param name="origin">UI box that called.</param>
			public bool IsOkButtonVisible(IUIBox origin)
			{
				return true;
			}

			/// <summary>
			/// Gets a value indicating whether the <c>OK</c> button is active.
			/// </summary>
			/// <returns><c>true</c> if the <c>OK</c> button is active; otherwise, <c>false</c>.</returns>
			/// <param name="origin">UI box that called.</param>
			public bool IsOkButtonActive(IUIBox origin)
			{
				return true;
			}

			/// <summary>
			/// <c>OK</c> button is pressed/accept button is clicked.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void Accepted(IUIBox origin)
			{
				this.InputAccepted(origin, origin.SelectedIndex);
			}

			/// <summary>
			/// Gets a value indicating whether the cancel button is visible.
			/// </summary>
			/// <returns><c>true</c> if the cancel button is visible; otherwise, <c>false</c>.</returns>
			/// <param name="origin">UI box that called.</param>
			public bool IsCancelButtonVisible(IUIBox origin)
			{
				return true;
			}

			/// <summary>
			/// Gets a value indicating whether the cancel button is active.
			/// </summary>
			/// <returns><c>true</c> if the cancel button is active; otherwise, <c>false</c>.</returns>
			/// <param name="origin">UI box that called.</param>
			public bool IsCancelButtonActive(IUIBox origin)
			{
				return this.settings.dialogue.allowCancel;
			}

			/// <summary>
			/// Cancel button is pressed.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			public void Canceled(IUIBox origin)
			{
				if(this.box == origin)
				{
					if(this.settings.dialogue.allowCancel)
					{
						this.box.BoxSettings.Audio.PlayCancel();
						this.canceled = true;
						this.box.Close();
					}
				}
				else
				{
					// Cancel or accept from a box other than this node's own closes that box
					// instead of acting on it.
					origin.Close();
				}
			}

			/// <summary>
			/// The box is accepted on a certain choice.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			/// <param name="index">Choice.</param>
			public void InputAccepted(IUIBox origin, int index)
			{
				if(this.box == origin)
				{
					this.current = index;
					// Accepting the cancel button's null slot is turned into a cancel here, before
					// the box closes.
					if(this.teleports[index] == null)
					{
						this.canceled = true;
					}
					this.box.Close();
				}
				else
				{
					origin.Close();
				}
			}

			/// <summary>
			/// The box is on a certain choice.
			/// </summary>
			/// <param name="origin">UI box that called.</param>
			/// <param name="index">Choice.</param>
			public void InputSelected(IUIBox origin, int index)
			{
				if(this.box == origin)
				{
					this.current = index;
				}
			}

			/// <summary>
			/// Show this dialogue.
			/// </summary>
			public void Show()
			{
				this.audioSource = null;
				this.canceled = false;
				// Selection starts at 0 so BoxClosed has a valid index if the box closes without
				// any selection event.
				this.current = 0;
				this.teleports = ORK.Teleports.GetTeleports(this.settings.dialogue.ignoreConditions);

				// With no teleports to list, the node ends at once on the cancel path without
				// opening a box.
				if(this.teleports.Count > 0)
				{
					this.box = this.settings.dialogue.uiBox.Create();
					if(this.box != null)
					{
						var varHandler = this.settings.dialogue.textVariable.GetFirstHandler(this.schematic);
						this.box.Control = this;
						UIBoxSetting.UseInPauseMode(this.box, this.settings.dialogue.inPause);
						// play audio clip
						if(this.settings.dialogue.useAudio == true)
						{
							AudioClip clip = this.settings.dialogue.audioClip.GetAudioClip(this.schematic);
							if(clip != null)
							{
								// Audio on the speaker is tried first; if the actor, child or
								// AudioSource is missing, it falls back to the sound channel
								// below.
								if(this.settings.dialogue.useSpeaker == true && this.settings.dialogue.onSpeaker == true)
								{
									GameObject go = this.schematic.GetFirstActorObject(this.settings.dialogue.actorID);
									if(go != null)
									{
										go = this.settings.dialogue.audioChildObject.GetChild(go);
										this.audioSource = go.GetComponent<AudioSource>();
										if(this.audioSource != null)
										{
											this.settings.dialogue.audio.PlayAudio(this.audioSource, clip, this.schematic);
										}
									}
								}
								if(this.audioSource == null)
								{
									SoundChannel ss = Maki.Audio.GetSoundChannel(this.settings.dialogue.channel);
									// The channel's source is kept so BoxClosed can stop the
									// playback.
									this.audioSource = ss.Source;
									this.settings.dialogue.audio.PlayAudio(ss, clip, this.schematic);
								}
							}
						}
						this.schematic.AddUIBox(this.box);
						UIContent t = null;
						// Showing the speaker name takes precedence over the configured title.
						if(this.settings.dialogue.useSpeaker == true && this.settings.dialogue.speakerName == true)
						{
							t = (UIContent)this.schematic.GetActorName(this.settings.dialogue.actorID);
						}
						else if(this.settings.dialogue.useTitle == true)
						{
							t = this.settings.dialogue.title.GetContent(this.schematic, this.settings.dialogue.useSpeaker ? this.settings.dialogue.actorID : -1, varHandler);
							// Without a speaker the placeholders are replaced with empty text so
							// they do not show literally.
							t.Replace("<name>", this.settings.dialogue.useSpeaker ? this.schematic.GetActorName(this.settings.dialogue.actorID) : "");
							t.Replace("<shortname>", this.settings.dialogue.useSpeaker ? this.schematic.GetActorShortName(this.settings.dialogue.actorID) : "");
						}
						UIContent m = this.settings.dialogue.message.GetContent(this.schematic, this.settings.dialogue.useSpeaker ? this.settings.dialogue.actorID : -1, varHandler);
						m.Replace("<name>", this.settings.dialogue.useSpeaker ? this.schematic.GetActorName(this.settings.dialogue.actorID) : "");
						m.Replace("<shortname>", this.settings.dialogue.useSpeaker ? this.schematic.GetActorShortName(this.settings.dialogue.actorID) : "");
						this.box.SetContent(t, m);

						var content = new List<UIButtonInputContent>();
						// add teleport buttons
						for(int i = 0; i < this.teleports.Count; i++)
						{
							UIButtonInputContent bic = this.settings.dialogue.contentLayout.GetContent(this.teleports[i]);
							content.Add(bic);
						}
						// The cancel button is added with a matching entry in teleports, keeping
						// button indices and teleport indices aligned.
						this.settings.dialogue.cancelButton.AddButton(content, this.teleports);

						this.box.SetInputs(content);
						if(this.settings.dialogue.showPortraits == true)
						{
							this.box.SetPortrait(this.settings.dialogue.portraits.GetPortrait(this.schematic));
						}
						if(this.settings.dialogue.useSpeaker == true)
						{
							if(this.settings.dialogue.atActorPosition == true)
							{
								GameObject go = this.schematic.GetFirstActorObject(this.settings.dialogue.actorID);
								if(go != null)
								{
									// The box is placed at the actor only when its game object
									// exists; otherwise the box keeps its own placement.
									this.box.ScreenOffset = this.settings.dialogue.posOff;
									this.box.AtGameObject = this.settings.dialogue.childObject.GetChild(go);
								}
							}
						}
						this.box.Open();
						if(this.settings.dialogue.lockFocus)
						{
							Maki.UI.FocusBlocked = true;
						}
					}
					else
					{
						// If the box could not be created, the node ends on the cancel path so the
						// schematic does not stall.
						this.schematic.NodeFinished(this.settings.dialogue.cancelNext);
					}
				}
				else
				{
					this.schematic.NodeFinished(this.settings.dialogue.cancelNext);
				}
			}
		}

		/// <summary>
		/// Teleport UI box title content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", ""), EditorLabel("<name> = speaker name, <shortname> = speaker short name (when using a speaker)"), EditorEndFoldout()]
		[EditorCondition("useTitle", true), EditorEndCondition(2), EditorAutoInit, EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Portrait to display.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("showPortraits", true), EditorEndCondition, EditorAutoInit]
		public PortraitContent<ActorPortraitSelection> portraits;

		/// <summary>
		/// The audio clip that will be played.
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorCondition("useAudio", true), EditorAutoInit]
		public SchematicAudioClipSelection audioClip;

		/// <summary>
		/// Settings for playing the audio clip.
		/// </summary>
		[EditorEndFoldout(), EditorSeparator]
		[EditorEndCondition, EditorAutoInit]
		public PlaySchematicAudioSettings audio;

		/// <summary>
		/// The choice selected when showing the dialogue.
		/// </summary>
		[EditorHelp("Default Selection", "Define the choice that will be selected when showing the dialogue.", "")]
		[EditorCondition("useDefaultSelection", true), EditorEndCondition, EditorAutoInit]
		public FloatValue<SchematicObjectSelection> defaultSelection;

		/// <summary>
		/// Settings of the used UI box.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the dialogue.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Select if the dialogue can be controlled while in pause mode.
		/// </summary>
		[EditorHelp("In Pause", "Select if the UI box can be controlled when the game is paused:\n- Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.\n- No: Can't be controlled.\n- Yes: Can be controlled.")]
		public InPauseMode inPause = InPauseMode.Auto;

		/// <summary>
		/// Focus is locked on the dialogue.
		/// </summary>
		[EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
		public bool lockFocus = false;

		/// <summary>
		/// Origin of the variables used by text codes.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Text Code Variable Origin")]
		public VariableOrigin<SchematicObjectSelection> textVariable = new VariableOrigin<SchematicObjectSelection>();

		/// <summary>
		/// Use an actor as speaker.
		/// </summary>
		[EditorHelp("Use Speaker", "A selected actor will be used as speaker.\nYou can display the name of the speaker. The speaker's game object can be used to play an audio clip.", "")]
		[EditorSeparator, EditorTitleLabel("Speaker Settings")]
		public bool useSpeaker = false;

		/// <summary>
		/// Actor used as speaker.
		/// </summary>
		[EditorHelp("Actor", "Select the actor that will be used as speaker.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 0)]
		[EditorCondition("useSpeaker", true)]
		public int actorID = 0;

		/// <summary>
		/// If any actor is used, take the objects current position. If invalid, the box is positioned as configured in the box itself.
		/// </summary>
		[EditorHelp("Display At Actor", "The UI box will be displayed at the position of the actor.\nIf disabled or the actor has no game object, the UI box is placed as defined by the prefab.", ""), EditorSeparator]
		public bool atActorPosition = false;

		/// <summary>
		/// Using a child object.
		/// </summary>
		[EditorHelp("Child Object", "The UI box is positioned at a child object of the actor.", "")]
		[EditorCondition("atActorPosition", true)]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// Position.
		/// </summary>
		[EditorHelp("Offset", "Offset added to the object's position.", "")]
		[EditorEndCondition()]
		public Vector2 posOff = Vector2.zero;

		/// <summary>
		/// Display the name of the actor as title.
		/// </summary>
		[EditorHelp("Show Name", "Show the name of the speaker in the title content of the UI box.", ""), EditorSeparator]
		[EditorEndCondition, EditorDefaultValue(false)]
		public bool speakerName = false;

		/// <summary>
		/// Display a title in the title box.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title content of the used UI box.", ""), EditorSeparator]
		[EditorCondition("speakerName", false), EditorDefaultValue(false)]
		public bool useTitle = false;

		/// <summary>
		/// The text the dialogue will have.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", ""), EditorEndFoldout()]
		[EditorLabel("<name> = speaker name, <shortname> = speaker short name (when using a speaker)"), EditorLanguageExport("Message")]
		public Content message = new Content();

		/// <summary>
		/// Using portraits.
		/// </summary>
		[EditorHelp("Show Portraits", "Show portraits when displaying the dialogue.")]
		[EditorFoldout("Portrait Content", "Optionally show portraits in the dialogue.", "")]
		public bool showPortraits = false;

		/// <summary>
		/// Play an audio clip.
		/// </summary>
		[EditorHelp("Play Audio", "Play an audio clip when displaying the dialogue.", "")]
		[EditorFoldout("Audio Options", "Optionally play an audio clip when displaying the dialogue.", "")]
		public bool useAudio = false;

		/// <summary>
		/// Stop the audio clip, when closing the dialogue.
		/// </summary>
		[EditorHelp("Stop On Close", "Closing the dialogue will stop the playback.", "")]
		public bool stopAudio = true;

		/// <summary>
		/// Play an audio clip.
		/// </summary>
		[EditorHelp("On Speaker", "The audio clip will be played on the object of the speaker.\nIf disabled, the audio clip will be played at the Makinom game object (e.g. like the cursor/accept sounds - use non 3D audio clips if you don't hear anything).", "")]
		[EditorCondition("useSpeaker", true), EditorDefaultValue(false)]
		public bool onSpeaker = false;

		/// <summary>
		/// Object of the speaker.
		/// </summary>
		[EditorHelp("On Child", "A child object of the speaker is used for to play the audio clip (e.g. Path/to/Child).\nLeave empty if you don't want to use a child object.", "")]
		[EditorCondition("onSpeaker", true), EditorEndCondition(2)]
		public ChildObjectSettings audioChildObject = new ChildObjectSettings();

		/// <summary>
		/// Playing sound channel.
		/// </summary>
		[EditorHelp("Sound Channel (No Speaker)", "Define the sound channel that will be used when not using a speaker or no speaker is found.\nThe default channel is 0.")]
		[EditorLimit(0, false)]
		public int channel = 0;

		/// <summary>
		/// Ignore the variable conditions for the teleports.
		/// </summary>
		[EditorHelp("Ignore Conditions", "The variable conditions of the teleports are ignored (i.e. all teleports will be listed).\nIf disabled, only the teleports with valid conditions will be listed.", "")]
		[EditorSeparator, EditorTitleLabel("Settings")]
		public bool ignoreConditions = false;

		/// <summary>
		/// Dialogue can be cancled.
		/// </summary>
		[EditorHelp("Allow Cancel", "The choice can be canceled using the cancel button.", "")]
		public bool allowCancel = false;

		/// <summary>
		/// Allow wheel movement and cancel.
		/// </summary>
		[EditorCondition("allowCancel", true)]
		public AddCancelButton cancelButton = new AddCancelButton();

		/// <summary>
		/// Choice canceled in code.
		/// </summary>
		[EditorHide]
		[EditorEndCondition]
		[EditorDefaultValue(-1)]
		public int cancelNext = -1;

		/// <summary>
		/// The default selection.
		/// </summary>
		[EditorHelp("Use Default Selection", "Define a default selection.\nIf disabled, either selects the first choice or no choice, based on the settings of the 'UI Box' component.", "")]
		public bool useDefaultSelection = false;

		/// <summary>
		/// Define the layout of the teleports.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout of the teleport buttons.", "")]
		[EditorEndFoldout()]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout();

		/// <summary>
		/// Upgrade to this file.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Moves values saved under older field names into the child object settings when
			// loading data.
			this.childObject.Upgrade(data, "posChildName");
			this.audioChildObject.Upgrade(data, "childName");
		}

		/// <summary>
		/// Get the string representation.
		/// </summary>
		/// <returns>String.</returns>
		public override string ToString()
		{
			return message.ToString();
		}
	}
}
