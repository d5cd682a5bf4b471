// Stand-in for the base framework (VeldaRia.Makinom): Maki's settings and small handlers: game
// settings (random chances, horizontal plane), UI system, UI box defaults, UI settings, HUDs,
// input keys, editor colors, save game settings, game controls and reflection.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	public static partial class Maki
	{
		private static MakinomGameSettings gameSettings = new MakinomGameSettings();

		private static UISystemSettings uiSystem = new UISystemSettings();

		private static UIBoxesSettings uiBoxes = new UIBoxesSettings();

		private static MakinomUISettings uiSettings = new MakinomUISettings();

		private static MakinomEditorSettings editorSettings = new MakinomEditorSettings();

		private static SaveGameSettings saveGameSettings = new SaveGameSettings();

		private static GameControlsSettings gameControls = new GameControlsSettings();

		private static ReflectionHandler reflectionHandler = new ReflectionHandler();

		/// <summary>
		/// The game settings.
		/// </summary>
		public static MakinomGameSettings GameSettings
		{
			get { return Maki.gameSettings; }
		}

		/// <summary>
		/// The UI system settings.
		/// </summary>
		public static UISystemSettings UISystem
		{
			get { return Maki.uiSystem; }
		}

		/// <summary>
		/// The defaults of UI boxes: audio and controls.
		/// </summary>
		public static UIBoxesSettings UIBoxes
		{
			get { return Maki.uiBoxes; }
		}

		/// <summary>
		/// The UI settings.
		/// </summary>
		public static MakinomUISettings UISettings
		{
			get { return Maki.uiSettings; }
		}

		/// <summary>
		/// The editor settings (node colors).
		/// </summary>
		public static MakinomEditorSettings EditorSettings
		{
			get { return Maki.editorSettings; }
		}

		/// <summary>
		/// The save game settings.
		/// </summary>
		public static SaveGameSettings SaveGameSettings
		{
			get { return Maki.saveGameSettings; }
		}

		/// <summary>
		/// The game controls.
		/// </summary>
		public static GameControlsSettings GameControls
		{
			get { return Maki.gameControls; }
		}

		/// <summary>
		/// Finds types by name.
		/// </summary>
		public static ReflectionHandler ReflectionHandler
		{
			get { return Maki.reflectionHandler; }
		}
	}

	/// <summary>
	/// The game settings: random chances and the horizontal plane.
	/// </summary>
	public class MakinomGameSettings : BaseData
	{
		/// <summary>
		/// The lowest random value of chance checks.
		/// </summary>
		public float minRandomRange = 0;

		/// <summary>
		/// The highest random value of chance checks.
		/// </summary>
		public float maxRandomRange = 100;

		/// <summary>
		/// The plane that is horizontal in the game's world.
		/// </summary>
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;

		/// <summary>
		/// A random value between the lowest and highest random value.
		/// </summary>
		public float GetRandom()
		{
			return UnityEngine.Random.Range(this.minRandomRange, this.maxRandomRange);
		}

		/// <summary>
		/// True when a random value falls within the chance.
		/// </summary>
		public bool CheckRandom(float chance)
		{
			return this.GetRandom() <= chance;
		}
	}

	/// <summary>
	/// The UI system settings: the default screen size and the UI system's settings type.
	/// </summary>
	public class UISystemSettings : BaseData
	{
		/// <summary>
		/// The screen size the UI is laid out for.
		/// </summary>
		public Vector2 defaultScreen = new Vector2(1920, 1080);

		/// <summary>
		/// The UI system that creates the UI's settings.
		/// </summary>
		public BaseUISystem settings = new UnityUISystem();

		/// <summary>
		/// The center of the default screen.
		/// </summary>
		public Vector3 GetScreenCenter()
		{
			return new Vector3(this.defaultScreen.x / 2, this.defaultScreen.y / 2, 0);
		}
	}

	/// <summary>
	/// The defaults of UI boxes.
	/// </summary>
	public class UIBoxesSettings : BaseData
	{
		/// <summary>
		/// The UI box audio.
		/// </summary>
		public UIBoxAudioSettings audio = new UIBoxAudioSettings();

		/// <summary>
		/// The UI box controls.
		/// </summary>
		public UIBoxControlSettings controls = new UIBoxControlSettings();
	}

	/// <summary>
	/// The audio clips of UI boxes, played on the UI sound channel.
	/// </summary>
	public class UIBoxAudioSettings : BaseData
	{
		/// <summary>
		/// The sound channel the clips play on.
		/// </summary>
		public int channel = 0;

		/// <summary>
		/// Played when the cursor moves.
		/// </summary>
		public AudioClip cursorMoveClip;

		/// <summary>
		/// Played on accept.
		/// </summary>
		public AudioClip acceptClip;

		/// <summary>
		/// Played on cancel.
		/// </summary>
		public AudioClip cancelClip;

		/// <summary>
		/// Played on a failed input.
		/// </summary>
		public AudioClip failClip;

		/// <summary>
		/// The volume of the clips.
		/// </summary>
		public float volume = 1;

		/// <summary>
		/// Plays the clip of a UI sound type.
		/// </summary>
		public void Play(UIBoxAudioType type)
		{
			if(UIBoxAudioType.Cursor == type || UIBoxAudioType.Move == type || UIBoxAudioType.Selection == type)
			{
				this.PlayCursorMove();
			}
			else if(UIBoxAudioType.Cancel == type)
			{
				this.PlayCancel();
			}
			else if(UIBoxAudioType.Fail == type)
			{
				this.PlayFail();
			}
			else if(UIBoxAudioType.None != type)
			{
				this.PlayAccept();
			}
		}

		/// <summary>
		/// Plays the cursor move clip.
		/// </summary>
		public void PlayCursorMove()
		{
			this.Play(this.cursorMoveClip);
		}

		/// <summary>
		/// Plays the accept clip.
		/// </summary>
		public void PlayAccept()
		{
			this.Play(this.acceptClip);
		}

		/// <summary>
		/// Plays the cancel clip.
		/// </summary>
		public void PlayCancel()
		{
			this.Play(this.cancelClip);
		}

		/// <summary>
		/// Plays the fail clip.
		/// </summary>
		public void PlayFail()
		{
			this.Play(this.failClip);
		}

		private void Play(AudioClip clip)
		{
			if(clip != null)
			{
				Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(clip, this.volume);
			}
		}
	}

	/// <summary>
	/// The input keys of UI boxes.
	/// </summary>
	public class UIBoxControlSettings : BaseData
	{
		/// <summary>
		/// The accept key.
		/// </summary>
		public AssetSelection<InputKeyAsset> acceptKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// The cancel key.
		/// </summary>
		public AssetSelection<InputKeyAsset> cancelKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// A click first selects an input, a click on the selected input accepts it.
		/// </summary>
		public bool inputSelectFirst = false;

		/// <summary>
		/// The clicks that accept an input (1: single click, 2: double click).
		/// </summary>
		public int clickCount = 1;

		/// <summary>
		/// True when a click selects an input.
		/// </summary>
		public bool CheckClickSelect(UnityEngine.EventSystems.PointerEventData data)
		{
			return data != null && data.clickCount >= 1;
		}

		/// <summary>
		/// True when a click accepts (its click count).
		/// </summary>
		public bool CheckClickAccept(UnityEngine.EventSystems.PointerEventData data)
		{
			return data != null && data.clickCount >= this.clickCount;
		}
	}

	/// <summary>
	/// The UI settings: default buttons, drag and drop and the exit game question.
	/// </summary>
	public class MakinomUISettings : BaseData
	{
		/// <summary>
		/// The default buttons.
		/// </summary>
		public DefaultButtonsSettings defaultButtons = new DefaultButtonsSettings();

		/// <summary>
		/// The drag and drop settings.
		/// </summary>
		public DragDropSettings dragDrop = new DragDropSettings();

		/// <summary>
		/// The question asked before exiting the game.
		/// </summary>
		public QuestionChoiceSettings exitGameQuestion = new QuestionChoiceSettings();
	}

	/// <summary>
	/// The default buttons of UI boxes.
	/// </summary>
	public class DefaultButtonsSettings : BaseData
	{
		/// <summary>
		/// The ok button.
		/// </summary>
		public ContentInputCustom okButton = new ContentInputCustom("Ok");

		/// <summary>
		/// The cancel button.
		/// </summary>
		public ContentInputCustom cancelButton = new ContentInputCustom("Cancel");
	}

	/// <summary>
	/// The drag and drop settings.
	/// </summary>
	public class DragDropSettings : BaseData
	{
		/// <summary>
		/// A drag selects the dragged content's input.
		/// </summary>
		public bool dragSetSelection = true;
	}

	/// <summary>
	/// The editor settings: the node colors of the editor.
	/// </summary>
	public class MakinomEditorSettings : BaseData
	{
		/// <summary>
		/// Color of base nodes.
		/// </summary>
		public Color baseNodeColor = new Color(0.5f, 0.5f, 0.5f, 1);

		/// <summary>
		/// Color of value nodes.
		/// </summary>
		public Color valueNodeColor = new Color(0.4f, 0.6f, 0.8f, 1);

		/// <summary>
		/// Color of game nodes.
		/// </summary>
		public Color gameNodeColor = new Color(0.4f, 0.8f, 0.4f, 1);

		/// <summary>
		/// Color of game object nodes.
		/// </summary>
		public Color gameObjectNodeColor = new Color(0.8f, 0.6f, 0.3f, 1);

		/// <summary>
		/// Color of UI nodes.
		/// </summary>
		public Color uiNodeColor = new Color(0.7f, 0.4f, 0.8f, 1);

		/// <summary>
		/// Color of input nodes.
		/// </summary>
		public Color inputNodeColor = new Color(0.8f, 0.4f, 0.4f, 1);
	}

	/// <summary>
	/// The save game settings: auto save slots, file names, the save, load and delete menus.
	/// </summary>
	public class SaveGameSettings : BaseData
	{
		/// <summary>
		/// The number of auto save slots.
		/// </summary>
		public int autoSaveSlots = 1;

		/// <summary>
		/// The name of a save file, &lt;index&gt; is replaced by the slot number.
		/// </summary>
		public string fileName = "File <index>";

		/// <summary>
		/// The name of an auto save slot, &lt;index&gt; is replaced by the slot number.
		/// </summary>
		public string autoName = "Auto Save <index>";

		/// <summary>
		/// The scenes whose scene data is not removed automatically.
		/// </summary>
		public List<string> blockAutoRemoveScenes = new List<string>();

		/// <summary>
		/// The save menu.
		/// </summary>
		public SaveGameMenu saveMenu = new SaveGameMenu(true);

		/// <summary>
		/// The load menu.
		/// </summary>
		public SaveGameMenu loadMenu = new SaveGameMenu(false);

		/// <summary>
		/// Deleting save files.
		/// </summary>
		public DeleteFileSettings deleteFile = new DeleteFileSettings();

		/// <summary>
		/// The name of a save slot.
		/// </summary>
		public string GetFileName(int index)
		{
			return this.fileName.Replace("<index>", (index + 1).ToString());
		}

		/// <summary>
		/// The name of an auto save slot.
		/// </summary>
		public string GetAutoName(int index)
		{
			return this.autoName.Replace("<index>", (index + 1).ToString());
		}

		/// <summary>
		/// True when a scene's data is kept when it is left.
		/// </summary>
		public bool BlockAutoRemoveSceneData(string sceneName)
		{
			return this.blockAutoRemoveScenes.Contains(sceneName);
		}
	}

	/// <summary>
	/// A save or load menu: shown, it waits for a slot to be chosen (Select), then saves or loads
	/// it and calls the closed callback; cancelled, it calls the cancel callback.
	/// </summary>
	public class SaveGameMenu
	{
		private bool save;

		private Notify closed;

		private Notify canceled;

		/// <summary>
		/// The input ID of the shown menu.
		/// </summary>
		public int InputID;

		/// <summary>
		/// True while the menu is shown.
		/// </summary>
		public bool IsOpen;

		public SaveGameMenu(bool save)
		{
			this.save = save;
		}

		/// <summary>
		/// Shows the menu.
		/// </summary>
		public void Show(Notify canceled, Notify closed, int inputID)
		{
			this.canceled = canceled;
			this.closed = closed;
			this.InputID = inputID;
			this.IsOpen = true;
		}

		/// <summary>
		/// Chooses a slot: saves into it or loads it, then closes the menu.
		/// </summary>
		public void Select(int index)
		{
			if(this.IsOpen)
			{
				this.IsOpen = false;
				if(this.save)
				{
					Maki.SaveGame.Save(index);
				}
				else
				{
					Maki.SaveGame.Load(index);
				}
				if(this.closed != null)
				{
					this.closed();
				}
			}
		}

		/// <summary>
		/// Cancels the menu.
		/// </summary>
		public void Cancel()
		{
			if(this.IsOpen)
			{
				this.IsOpen = false;
				if(this.canceled != null)
				{
					this.canceled();
				}
			}
		}
	}

	/// <summary>
	/// Deleting save files, with an optional question.
	/// </summary>
	public class DeleteFileSettings : BaseData
	{
		/// <summary>
		/// Ask before deleting.
		/// </summary>
		public bool useQuestion = true;

		/// <summary>
		/// The key that deletes the selected file.
		/// </summary>
		public AssetSelection<InputKeyAsset> deleteKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// The question asked before deleting.
		/// </summary>
		public QuestionChoiceSettings question = new QuestionChoiceSettings();

		/// <summary>
		/// True when the delete key is pressed for the input ID.
		/// </summary>
		public bool CheckKey(int inputID)
		{
			return this.deleteKey.StoredAsset != null && InputKey.GetButton(this.deleteKey.StoredAsset, inputID);
		}

		/// <summary>
		/// Deletes a save file, after the question when used; calls deleted or canceled.
		/// </summary>
		public void DeleteFile(IUIBox origin, int index, int inputID, Notify deleted, Notify canceled)
		{
			if(this.useQuestion)
			{
				this.question.Show("", inputID, delegate(bool accepted)
				{
					if(accepted)
					{
						Maki.SaveGame.Delete(index);
						if(deleted != null)
						{
							deleted();
						}
					}
					else if(canceled != null)
					{
						canceled();
					}
				});
			}
			else
			{
				Maki.SaveGame.Delete(index);
				if(deleted != null)
				{
					deleted();
				}
			}
		}
	}

	/// <summary>
	/// A yes/no question: shown, it waits for an answer (Answer) and calls its callback with it.
	/// </summary>
	public class QuestionChoiceSettings : BaseData
	{
		/// <summary>
		/// The question's message.
		/// </summary>
		public string message = "";

		private NotifyBool answered;

		/// <summary>
		/// The shown message.
		/// </summary>
		public string ShownMessage;

		/// <summary>
		/// True while the question is shown.
		/// </summary>
		public bool IsOpen;

		/// <summary>
		/// Shows the question with a text added to the message.
		/// </summary>
		public void Show(string text, int inputID, NotifyBool answered)
		{
			this.ShownMessage = this.message + text;
			this.answered = answered;
			this.IsOpen = true;
		}

		/// <summary>
		/// Answers the shown question.
		/// </summary>
		public void Answer(bool accepted)
		{
			if(this.IsOpen)
			{
				this.IsOpen = false;
				if(this.answered != null)
				{
					this.answered(accepted);
				}
			}
		}
	}

	/// <summary>
	/// The game controls: player control components and interaction controllers.
	/// </summary>
	public class GameControlsSettings : BaseData
	{
		/// <summary>
		/// The interaction settings.
		/// </summary>
		public InteractionSettings interaction = new InteractionSettings();

		/// <summary>
		/// Adds the player control components to a player (they are enabled unless control is blocked).
		/// </summary>
		public void AddPlayerComponents(GameObject player, bool onlyAdd)
		{
			if(player != null)
			{
				Behaviour[] behaviours = player.GetComponents<Behaviour>();
				for(int i = 0; i < behaviours.Length; i++)
				{
					if(behaviours[i] is IPlayerControl && !Maki.Control.PlayerControls.Contains(behaviours[i]))
					{
						Maki.Control.PlayerControls.Add(behaviours[i]);
						if(!onlyAdd)
						{
							behaviours[i].enabled = !Maki.Control.Blocked;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes a player's control components from the player controls.
		/// </summary>
		public void RemovePlayerComponents(GameObject player)
		{
			for(int i = Maki.Control.PlayerControls.Count - 1; i >= 0; i--)
			{
				if(Maki.Control.PlayerControls[i] == null ||
					Maki.Control.PlayerControls[i].gameObject == player)
				{
					Maki.Control.PlayerControls.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// A control component of the player.
	/// </summary>
	public interface IPlayerControl
	{
	}

	/// <summary>
	/// The interaction settings.
	/// </summary>
	public class InteractionSettings : BaseData
	{
		/// <summary>
		/// Interactions are started on the selected object.
		/// </summary>
		public bool IsSelectedObject = false;

		/// <summary>
		/// The interaction controllers.
		/// </summary>
		public InteractionControllerSettings interactionController = new InteractionControllerSettings();

		/// <summary>
		/// The key that starts the interaction nearest to an interaction controller.
		/// </summary>
		public AssetSelection<InputKeyAsset> interactionKey = new AssetSelection<InputKeyAsset>();
	}

	/// <summary>
	/// The interaction controllers of the game.
	/// </summary>
	public class InteractionControllerSettings : BaseData
	{
		/// <summary>
		/// The distance from an interaction controller within which interactions are started.
		/// </summary>
		public float range = 2;

		/// <summary>
		/// Adds a game object as interaction controller.
		/// </summary>
		public void AddInteractionController(GameObject gameObject)
		{
			Maki.Game.Interactions.AddInteractionControllersFrom(gameObject);
		}
	}

	/// <summary>
	/// Finds types by name.
	/// </summary>
	public class ReflectionHandler
	{
		/// <summary>
		/// Finds a type by its name (full or short) that is or derives from the base type.
		/// </summary>
		public Type GetTypeOrInterface(string name, Type baseType)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach(System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if(type == null)
				{
					try
					{
						foreach(Type candidate in assembly.GetTypes())
						{
							if(candidate.Name == name)
							{
								type = candidate;
								break;
							}
						}
					}
					catch(System.Reflection.ReflectionTypeLoadException)
					{
					}
				}
				if(type != null && (baseType == null || baseType.IsAssignableFrom(type)))
				{
					return type;
				}
			}
			return null;
		}
	}
}
