// Stand-in for the base framework (VeldaRia.Makinom): the extension hooks. A framework extension
// (the core, in ORK.Initialize) adds its handlers here; the framework calls them where it needs them.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Gets the variable handlers of a value into a list.
	/// </summary>
	public delegate void GetVariableHandlersCall(object value, ref List<VariableHandler> handlers, ComponentScope scope);

	/// <summary>
	/// Gets the game objects of a value into a list.
	/// </summary>
	public delegate void GetGameObjectsCall(object value, ref List<GameObject> gameObjects);

	/// <summary>
	/// Gets the navigation markers of a scene into a list.
	/// </summary>
	public delegate void GetNavigationMarkersCall(DataCall call, Vector3 checkPosition, string markerType,
		string sceneName, List<NavigationMarker> list, bool recalculate);

	/// <summary>
	/// The handlers that extensions register with the framework.
	/// </summary>
	public static class MakiExtensionCalls
	{
		/// <summary>
		/// Called when the game is cleared.
		/// </summary>
		public static List<Notify> Game_Clear = new List<Notify>();

		/// <summary>
		/// Gets the game object of a value.
		/// </summary>
		public static List<Func<object, GameObject>> ComponentHelper_ToGameObject = new List<Func<object, GameObject>>();

		/// <summary>
		/// Gets the variable handler of a value.
		/// </summary>
		public static List<Func<object, VariableHandler>> ComponentHelper_ToVariableHandler = new List<Func<object, VariableHandler>>();

		/// <summary>
		/// Gets the movement component of a value.
		/// </summary>
		public static List<Func<object, IMovementComponent>> ComponentHelper_GetMovementComponent = new List<Func<object, IMovementComponent>>();

		/// <summary>
		/// Gets the custom text codes of a game object.
		/// </summary>
		public static List<Func<GameObject, ComponentScopeSingle, ICustomTextCodes>> ComponentHelper_GetTextCodes = new List<Func<GameObject, ComponentScopeSingle, ICustomTextCodes>>();

		/// <summary>
		/// Gets the component of a game object that tells its scene object.
		/// </summary>
		public static List<Func<GameObject, ComponentScopeSingle, Component>> ComponentHelper_GetSceneObjectComponent = new List<Func<GameObject, ComponentScopeSingle, Component>>();

		/// <summary>
		/// Gets the content (name, description, icon) of a game object.
		/// </summary>
		public static List<Func<GameObject, ComponentScopeSingle, IContent>> ComponentHelper_GetContent = new List<Func<GameObject, ComponentScopeSingle, IContent>>();

		/// <summary>
		/// Gets the portrait of a value.
		/// </summary>
		public static List<Func<PortraitTypeAsset, object, IPortrait>> ComponentHelper_GetPortrait = new List<Func<PortraitTypeAsset, object, IPortrait>>();

		/// <summary>
		/// Called each frame by the control handler, with whether an interaction was used.
		/// </summary>
		public static List<Action<bool>> ControlHandler_Tick = new List<Action<bool>>();

		/// <summary>
		/// Called when the control handler is cleared.
		/// </summary>
		public static List<Notify> ControlHandler_Clear = new List<Notify>();

		/// <summary>
		/// Called when control is restored.
		/// </summary>
		public static List<Notify> ControlHandler_RestoreControl = new List<Notify>();

		/// <summary>
		/// Tells if player control is blocked.
		/// </summary>
		public static List<Func<bool>> ControlHandler_IsPlayerControlBlocked = new List<Func<bool>>();

		/// <summary>
		/// Tells if camera control is blocked.
		/// </summary>
		public static List<Func<bool>> ControlHandler_IsCameraControlBlocked = new List<Func<bool>>();

		/// <summary>
		/// Gets the navigation markers of a scene.
		/// </summary>
		public static List<GetNavigationMarkersCall> GameHandler_GetNavigationMarkers = new List<GetNavigationMarkersCall>();

		/// <summary>
		/// Called when a new game starts, with whether it was started by a game starter.
		/// </summary>
		public static List<Action<bool>> GameHandler_NewGame = new List<Action<bool>>();

		/// <summary>
		/// Gets the variable handler of a selected data value.
		/// </summary>
		public static List<Func<object, ComponentScope, VariableHandler>> SelectedDataHelper_GetVariableHandler = new List<Func<object, ComponentScope, VariableHandler>>();

		/// <summary>
		/// Gets the variable handlers of a selected data value.
		/// </summary>
		public static List<GetVariableHandlersCall> SelectedDataHelper_GetVariableHandlers = new List<GetVariableHandlersCall>();

		/// <summary>
		/// Gets the game object of a selected data value.
		/// </summary>
		public static List<Func<object, GameObject>> SelectedDataHelper_GetGameObject = new List<Func<object, GameObject>>();

		/// <summary>
		/// Gets the game objects of a selected data value.
		/// </summary>
		public static List<GetGameObjectsCall> SelectedDataHelper_GetGameObjects = new List<GetGameObjectsCall>();

		/// <summary>
		/// Replaces the extension's special text codes.
		/// </summary>
		public static List<Action<UIText, VariableHandler>> TextHelper_ReplaceTextSpecials = new List<Action<UIText, VariableHandler>>();

		/// <summary>
		/// Gets the tooltip content.
		/// </summary>
		public static List<Func<IContent>> UI_GetTooltip = new List<Func<IContent>>();

		/// <summary>
		/// Spawns the player at a spawn point (spawn ID, offset).
		/// </summary>
		public static List<Func<int, Vector3, bool>> Player_SpawnAtSpawnPoint = new List<Func<int, Vector3, bool>>();

		/// <summary>
		/// Spawns the player at a position (position, set rotation, rotation, set scale, scale).
		/// </summary>
		public static List<Func<Vector3, bool, Vector3, bool, Vector3, bool>> Player_SpawnAtPosition = new List<Func<Vector3, bool, Vector3, bool, Vector3, bool>>();

		/// <summary>
		/// Gets the player's object for formulas.
		/// </summary>
		public static List<Func<object>> Player_FormulaObject = new List<Func<object>>();

		/// <summary>
		/// Finds the player's interaction controllers.
		/// </summary>
		public static List<Notify> Player_FindInteractionControllers = new List<Notify>();
	}
}
