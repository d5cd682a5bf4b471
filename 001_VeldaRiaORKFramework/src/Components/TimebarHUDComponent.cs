namespace VeldaRia.ORKFramework.Components
{
	using UnityEngine;
	using System;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Components;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework.UI;
	
	/// <summary>
	/// Timebar Component.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Timebar HUD")]
	public class TimebarHUDComponent : HUDComponent, ISerializationCallbackReceiver, ITimebarPositions
	{
		#region editor settings
		/// <summary>
		/// Timebar settings.
		/// </summary>
		[NonSerialized]
		public TimebarSettings timebarSettings = new TimebarSettings();
		#endregion
		
		#region private fields & properties
		/// <summary>
		/// The settings object is marked NonSerialized. Unity therefore stores it through this data
		/// file, which is filled before serialization and read back, then cleared, after
		/// deserialization.
		/// </summary>
		[SerializeField][HideInInspector]
		private ComponentDataFile serialize_timebarSetting = null;

		/// The empty timebar position.
		protected Vector2 emptyTimebarPosition = Vector2.zero;
		/// The max timebar position.
		protected Vector2 maxTimebarPosition = Vector2.zero;

		/// The menu border position.
		protected Vector2 menuBorderPosition = Vector2.zero;
		/// The action border position.
		protected Vector2 actionBorderPosition = Vector2.zero;

		/// The empty cast position.
		protected Vector2 emptyCastPosition = Vector2.zero;
		/// The full cast position.
		protected Vector2 fullCastPosition = Vector2.zero;
		
		/// The bar's RectTransform.
		protected RectTransform barRectTransform = null;
		#endregion

		#region protected methods
		/// <summary>
		/// Calculates the position to a reference point.
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="other">The reference point.</param>
		protected virtual Vector2 GetPosition(RectTransform other)
		{
			// An unassigned reference gives Vector2.zero. That cannot be told apart from a real
			// marker at the origin.
			if(other != null)
			{
				// The RectTransform is looked up once and cached, because this method runs every
				// time the layout changes.
				if(this.barRectTransform == null)
				{
					this.barRectTransform = base.GetComponent<RectTransform>();
				}
				// The reference's bounds center is measured in this bar's local space, which is
				// relative to the bar's pivot.
				Vector2 position = other.GetBoundsIn(base.transform).center;
				
				// Shifting by the pivot offsets moves the origin to the bar's top-left corner. For
				// example, on a 200x40 bar with pivot (0.5, 0.5), a center at (0, 0) becomes (100,
				// -20), and a center at (-100, 20) becomes (0, 0).
				position.x += this.barRectTransform.rect.width * this.barRectTransform.pivot.x;
				position.y -= this.barRectTransform.rect.height * (1.0f - this.barRectTransform.pivot.y);
				
				return(position);
			}

			return(Vector2.zero);
		}

		// refresh
		/// <summary>
		/// Recalcualte positions.
		/// </summary>
		protected virtual void CalculateTimebarPositions()
		{
			// The empty and max positions are always computed. The optional ones are computed only
			// when enabled; otherwise they keep their last value, which starts at zero.
			this.emptyTimebarPosition = this.GetPosition(this.timebarSettings.emptyTimebarPosition);
			this.maxTimebarPosition = this.GetPosition(this.timebarSettings.maxTimebarPosition);
			
			if(this.timebarSettings.useMenuBorder == true)
			{
				this.menuBorderPosition = this.GetPosition(this.timebarSettings.menuBorderPosition);
			}
			if(this.timebarSettings.useActionBorder == true)
			{
				this.actionBorderPosition = this.GetPosition(this.timebarSettings.actionBorderPosition);
			}
			if(this.timebarSettings.useCastTime == true)
			{
				this.emptyCastPosition = this.GetPosition(this.timebarSettings.emptyCastPosition);
				this.fullCastPosition = this.GetPosition(this.timebarSettings.fullCastPosition);
			}
		}

		// enabled
		/// <summary>
		/// Handler for OnEnable.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Positions are computed here and when the rect changes, so the properties stay valid
			// after the bar is enabled or resized. If a marker moves on its own, the positions are
			// not recalculated.
			this.CalculateTimebarPositions();
		}

		// for UI
		/// <summary>
		/// Handler for OnRectTransformDimensionsChange.
		/// </summary>
		protected override void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();
			
			// This can run before OnEnable during layout. GetPosition handles that by fetching the
			// RectTransform when it is needed.
			this.CalculateTimebarPositions();
		}
		#endregion

		#region public properties
		/// <summary>
		/// The empty timebar position.
		/// </summary>
		/// <value>Empty timebar position.</value>
		public virtual Vector2 EmptyTimebarPosition
		{
			get
			{
				return(this.emptyTimebarPosition);
			}
		}

		/// <summary>
		/// The max timebar position.
		/// </summary>
		/// <value>The max timebar position.</value>
		public virtual Vector2 MaxTimebarPosition
		{
			get
			{
				return(this.maxTimebarPosition);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a menu border position.
		/// </summary>
		/// <value><c>true</c> if use menu border; otherwise, <c>false</c>.</value>
		public virtual bool UseMenuBorder
		{
			get
			{
				// Callers should check this flag before reading MenuBorderPosition, because the
				// position is not updated while the flag is false.
				return(this.timebarSettings.useMenuBorder);
			}
		}
		
		/// <summary>
		/// The menu border position.
		/// </summary>
		/// <value>The menu border position.</value>
		public virtual Vector2 MenuBorderPosition
		{
			get
			{
				return(this.menuBorderPosition);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a action border position.
		/// </summary>
		/// <value><c>true</c> if use action border; otherwise, <c>false</c>.</value>
		public virtual bool UseActionBorder
		{
			get
			{
				// Callers should check this flag before reading ActionBorderPosition, because the
				// position is not updated while the flag is false.
				return(this.timebarSettings.useActionBorder);
			}
		}
		
		/// <summary>
		/// The action border position.
		/// </summary>
		/// <value>The action border position.</value>
		public virtual Vector2 ActionBorderPosition
		{
			get
			{
				return(this.actionBorderPosition);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a cast time positions.
		/// </summary>
		/// <value><c>true</c> if use cast time; otherwise, <c>false</c>.</value>
		public virtual bool UseCastTime
		{
			get
			{
				// Callers should check this flag before reading the cast positions, because they
				// are not updated while the flag is false.
				return(this.timebarSettings.useCastTime);
			}
		}
		
		/// <summary>
		/// The empty cast position.
		/// </summary>
		/// <value>Empty cast position.</value>
		public virtual Vector2 EmptyCastPosition
		{
			get
			{
				return(this.emptyCastPosition);
			}
		}
		
		/// <summary>
		/// The full cast position.
		/// </summary>
		/// <value>Full cast position.</value>
		public virtual Vector2 FullCastPosition
		{
			get
			{
				return(this.fullCastPosition);
			}
		}
		#endregion
		
		#region serialization
		/// <summary>
		/// Handler for ISerializationCallbackReceiver OnBeforeSerialize.
		/// </summary>
		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();
			
			// The full settings are written into the serialized field each time, so every edit in
			// the editor is saved.
			this.serialize_timebarSetting = this.timebarSettings.GetData().GetComponentDataFile("settings", false);
		}
		
		/// <summary>
		/// Handler for ISerializationCallbackReceiver OnAfterDeserialize.
		/// </summary>
		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();
			
			if(this.serialize_timebarSetting != null)
			{
				this.timebarSettings.SetData(this.serialize_timebarSetting.ToDataObject());
				// The field is cleared after loading so the data is not kept twice.
				// OnBeforeSerialize writes it again on the next save.
				this.serialize_timebarSetting = null;
			}
		}
		#endregion
		
		#region timebar settings
		/// <summary>
		/// Timebar settings.
		/// </summary>
		public class TimebarSettings : BaseData
		{
			/// <summary>
			/// The empty timebar position.
			/// </summary>
			[EditorHelp("Empty Timebar Position", "Select the game object that will be used as empty timebar position.")]
			[EditorFoldout("Timebar Settings", "Select game objects that will be used for timebar positions.")]
			[EditorInfo(allowSceneObjects = true)]
			public RectTransform emptyTimebarPosition = null;
			/// <summary>
			/// The max timebar position.
			/// </summary>
			[EditorHelp("Max Timebar Position", "Select the game object that will be used as maximum timebar position.")]
			[EditorInfo(allowSceneObjects = true)]
			public RectTransform maxTimebarPosition = null;

			/// <summary>
			/// Indicates if the this component will use a menu border position.
			/// </summary>
			[EditorHelp("Use Menu Border", "Use a menu border position.")]
			[EditorSeparator]
			public bool useMenuBorder = false;
			/// <summary>
			/// The menu border position.
			/// </summary>
			[EditorHelp("Menu Border Position", "Select the game object that will be used as menu border position.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorCondition("useMenuBorder", true)]
			[EditorEndCondition]
			public RectTransform menuBorderPosition = null;
			
			/// <summary>
			/// Indicates if the this component will use a action border position.
			/// </summary>
			[EditorHelp("Use Action Border", "Use an action border position.")]
			[EditorSeparator]
			public bool useActionBorder = false;
			/// <summary>
			/// The action border position.
			/// </summary>
			[EditorHelp("Action Border Position", "Select the game object that will be used as action border position.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorCondition("useActionBorder", true)]
			[EditorEndCondition]
			public RectTransform actionBorderPosition = null;

			/// <summary>
			/// Indicates if the this component will use the cast time positions.
			/// </summary>
			[EditorHelp("Use Cast Time", "Use an cast time positions.")]
			[EditorSeparator]
			public bool useCastTime = false;
			/// <summary>
			/// The empty cast position.
			/// </summary>
			[EditorHelp("Empty Cast Position", "Select the game object that will be used as empty cast position.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorCondition("useCastTime", true)]
			public RectTransform emptyCastPosition = null;
			/// <summary>
			/// The full cast position.
			/// </summary>
			[EditorHelp("Full Cast Position", "Select the game object that will be used as full cast position.")]
			[EditorEndFoldout]
			[EditorInfo(allowSceneObjects = true)]
			[EditorEndCondition]
			public RectTransform fullCastPosition = null;
		}
		#endregion
	}
}
