/*
 * Handles one controller slot through Unity's legacy Input API, using a binding description loaded
 * from XML. The constructor clones the shared bindings. It then rewrites their raw numbers into
 * Input Manager names that carry the slot index, and parses keyboard names into KeyCode values.
 * Every getter reads those rewritten fields on each call, so construction must finish first. For
 * most controls a bound keyboard key wins over a joystick button, which wins over an axis;
 * triggers check their button first. Stick readings go through a shared dead zone.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Quantized.Controllers.Devices.Xml;
using DeviceType = Quantized.Controllers.Devices.Xml.DeviceType;

namespace Quantized.Controllers.Devices {
	public class ControlPad: IControl {
		/// <summary>
		/// Dead-zone threshold on the absolute stick value after direction scaling. A value of 0.3
		/// becomes 0, while 0.35 and above pass through unchanged rather than rescaled.
		/// </summary>
		public static readonly float DEAD_ZONE_RAW = 0.35f;

		/// <summary>
		/// Private copy of the device's bindings. After construction its button and axis fields
		/// hold Input Manager names such as "1 button 0" rather than the raw numbers read from XML.
		/// </summary>
		protected Control control;
		/// <summary>
		/// Supplies the id list exposed through names; the clone kept in control is taken from its
		/// control field.
		/// </summary>
		protected DeviceType device;
		/// <summary>
		/// Filled in the constructor in step with control's k-prefixed strings. A getter reads a
		/// KeyCode here only after checking that the matching string is non-empty.
		/// </summary>
		protected KeyControl keyControl = new KeyControl(); 

		/// <summary>
		/// Sign multipliers applied to each stick reading before the dead zone. They start at 1,
		/// which leaves readings as they are; being protected, derived classes can change them.
		/// </summary>
		protected float dirStickLeftHorizontal = 1;
		protected float dirStickLeftVertical = 1;
		protected float dirStickRigthHorizontal = 1;
		protected float dirStickRightVertical = 1;

		/// <summary>
		/// Same multipliers for the d-pad axes, used only when a d-pad direction falls back to its
		/// axis.
		/// </summary>
		protected float dirPadHorizontal = 1;
		protected float dirPadVertical = 1;

		/// <summary>
		/// Parsed KeyCode values for the keyboard bindings, "{0}" templates filled; the getters
		/// below read them.
		/// </summary>
		protected class KeyControl {
			public Buttons buttons = new Buttons();
			public Triggers triggers = new Triggers();
			public DPad dPad = new DPad();

			public class Buttons {
				public KeyCode? a;
				public KeyCode? b;
				public KeyCode? x;
				public KeyCode? y;
				public KeyCode? left;
				public KeyCode? right;
				public KeyCode? start;
				public KeyCode? back;
			}
			public class Triggers {
				public KeyCode? left;
				public KeyCode? right;
			}
			public class DPad {
				public KeyCode? left;
				public KeyCode? right;
				public KeyCode? up;
				public KeyCode? down;
			}
		}
		/// <summary>
		/// Builds the bindings for slot index through the static helpers. For index 1, a button "3"
		/// becomes "1 button 3" and an axis "5" becomes "1 5th axis". Empty or unparsable values
		/// become empty strings, which the getters treat as unbound.
		/// </summary>
		public ControlPad( DeviceType device, int index) {
			this.device = device;

			// Cloned so that rewriting names for this index leaves the DeviceType's own control
			// untouched; other ControlPad instances built from the same device still start from
			// the raw numbers.
			control = (Control)device.control.Clone();

			id = index;

			//button
			control.buttons.a = GetButtonName( index, control.buttons.a );
			control.buttons.b = GetButtonName( index, control.buttons.b );
			control.buttons.x = GetButtonName( index, control.buttons.x );
			control.buttons.y = GetButtonName( index, control.buttons.y );
			control.buttons.left = GetButtonName( index, control.buttons.left );
			control.buttons.right = GetButtonName( index, control.buttons.right );
			control.buttons.start = GetButtonName( index, control.buttons.start );
			control.buttons.back = GetButtonName( index, control.buttons.back );

			// Key names may contain {0}, which is replaced by index, so one XML entry can name a
			// different key per slot; a null name gives KeyCode.None. Other text must name a
			// KeyCode exactly, because Enum.Parse throws otherwise and the exception leaves the
			// constructor.
			keyControl.buttons.a = GetButtonKey( index, control.buttons.kA );
			keyControl.buttons.b = GetButtonKey( index, control.buttons.kB );
			keyControl.buttons.x = GetButtonKey( index, control.buttons.kX );
			keyControl.buttons.y = GetButtonKey( index, control.buttons.kY );
			keyControl.buttons.left = GetButtonKey( index, control.buttons.kLeft );
			keyControl.buttons.right = GetButtonKey( index, control.buttons.kRight );
			keyControl.buttons.start = GetButtonKey( index, control.buttons.kStart );
			keyControl.buttons.back = GetButtonKey( index, control.buttons.kBack );


			// A trigger may be bound as an axis, a button and a key at once; the triggerLeft and
			// triggerRight getters decide which one is read.
			control.triggers.left = GetAxis( index, control.triggers.left );
			control.triggers.right = GetAxis( index, control.triggers.right );
			
			control.triggers.bLeft = GetButtonName( index, control.triggers.bLeft );
			control.triggers.bRight = GetButtonName( index, control.triggers.bRight );

			keyControl.triggers.left = GetButtonKey( index, control.triggers.kLeft );
			keyControl.triggers.right = GetButtonKey( index, control.triggers.kRight );
			
			// Used only when neither a key nor a button is bound for the d-pad direction being
			// read.
			control.dPad.horizontal = GetAxis( index, control.dPad.horizontal );
			control.dPad.vertical = GetAxis( index, control.dPad.vertical );

			control.dPad.left = GetButtonName( index, control.dPad.left );
			control.dPad.right = GetButtonName( index, control.dPad.right );
			control.dPad.up = GetButtonName( index, control.dPad.up );
			control.dPad.down = GetButtonName( index, control.dPad.down );

			keyControl.dPad.left = GetButtonKey( index, control.dPad.kLeft );
			keyControl.dPad.right = GetButtonKey( index, control.dPad.kRight );
			keyControl.dPad.up = GetButtonKey( index, control.dPad.kUp );
			keyControl.dPad.down = GetButtonKey( index, control.dPad.kDown );
			
			// The left stick always uses this slot's X and Y axis names, whatever the XML gave for
			// leftHorizontal and leftVertical, so those getters never see an empty name.
			control.sticks.leftHorizontal = GetXAxis( index );
			control.sticks.leftVertical = GetYAxis( index );

			// The right stick axes come from the XML and may end up empty, which the right-stick
			// getters read as 0.
			control.sticks.rightHorizontal = GetAxis( index, control.sticks.rightHorizontal );
			control.sticks.rightVertical = GetAxis( index, control.sticks.rightVertical ); 
		}
		#region IControl implementation
		/// <summary>
		/// Set once from the constructor's index; it is the number placed in front of every
		/// rewritten input name.
		/// </summary>
		public virtual int id { get; protected set; }
		/// <summary>
		/// Returns the DeviceType's own id list; isDPadLeft reads its first entry.
		/// </summary>
		public virtual List<string> names { get{ return device.id; } }

		/// <summary>
		/// Input Manager button name for a slot: id 2 with button 0 gives "2 button 0".
		/// </summary>
		public static string GetButtonName( int id, int buttonNumber ) {
			return string.Format( "{0} button {1}", id, buttonNumber );
		}
		/// <summary>
		/// Empty or null text means unbound and returns an empty string without logging. Text that
		/// int.Parse rejects is logged as an error and also returns an empty string, so a bad XML
		/// value disables the button instead of stopping construction.
		/// </summary>
		public static string GetButtonName( int id, string buttonNumber ) {
			if( string.IsNullOrEmpty( buttonNumber ) )
				return string.Empty;

			try {
				return ControlPad.GetButtonName( id, int.Parse( buttonNumber ) );

			} catch ( Exception ) {
				Debug.LogErrorFormat( "[ControlPad.GetButtonName]: Cannot be converted string to int wrong value: {0}", buttonNumber );

				return string.Empty;
			}
		}
		/// <summary>
		/// Formats the id in first when "{0}" is present, so "Joystick{0}Button0" with id 2 becomes
		/// "Joystick2Button0". Matching is case-sensitive because Enum.Parse is called without
		/// ignoreCase.
		/// </summary>
		public static KeyCode GetButtonKey( int id, string buttonName ) {
			if( buttonName == null )
				return KeyCode.None;

			if( buttonName.Contains( "{0}" ) )
				return (KeyCode)Enum.Parse( typeof(KeyCode), string.Format( buttonName, id ) );
			else
				return (KeyCode)Enum.Parse( typeof(KeyCode), buttonName );
		}

		/// <summary>
		/// Axis name for a slot: id 1 with axis 4 gives "1 4th axis".
		/// </summary>
		public static string GetAxis( int id, int thNumber ) {
			return string.Format( "{0} {1}th axis", id, thNumber );
		}
		/// <summary>
		/// Unlike the button variant, this one does not log: null, empty or non-numeric text all
		/// land in the catch and return an empty string, meaning no axis.
		/// </summary>
		public static string GetAxis( int id, string thNumber ) {
			try {
				return ControlPad.GetAxis( id, int.Parse( thNumber ) );

			} catch( Exception ) {
				return string.Empty;
			}
		}
		/// <summary>
		/// Left-stick axis names: id 1 gives "1 X axis" and "1 Y axis". Input.GetAxis and
		/// Input.GetButton need entries with these exact names in Unity's Input Manager.
		/// </summary>
		public static string GetXAxis( int id ) {
			return string.Format( "{0} X axis", id );
		}
		public static string GetYAxis( int id ) {
			return string.Format( "{0} Y axis", id );
		}

		#endregion
		#region IControl implementation

		/// <summary>
		/// Held-state pattern shared by all button getters. A non-empty k-prefixed string means the
		/// keyboard key decides and the joystick button is ignored. Otherwise an empty button name
		/// reads as false, and any other name is passed to Input.GetButton.
		/// </summary>
		public virtual bool isButtonA { get { return string.IsNullOrEmpty( control.buttons.kA ) ? string.IsNullOrEmpty( control.buttons.a ) ? false : Input.GetButton( control.buttons.a ) : Input.GetKey( keyControl.buttons.a.Value ); } }
		public virtual bool isButtonB { get { return string.IsNullOrEmpty( control.buttons.kB ) ? ( string.IsNullOrEmpty( control.buttons.b ) ? false : Input.GetButton( control.buttons.b ) ) : Input.GetKey( keyControl.buttons.b.Value ); } }
		public virtual bool isButtonX { get { return string.IsNullOrEmpty( control.buttons.kX ) ? ( string.IsNullOrEmpty( control.buttons.x ) ? false : Input.GetButton( control.buttons.x ) ) : Input.GetKey( keyControl.buttons.x.Value ); } }
		public virtual bool isButtonY { get { return string.IsNullOrEmpty( control.buttons.kY ) ? ( string.IsNullOrEmpty( control.buttons.y ) ? false : Input.GetButton( control.buttons.y ) ) : Input.GetKey( keyControl.buttons.y.Value ); } }
		public virtual bool isButtonLeft { get { return string.IsNullOrEmpty( control.buttons.kLeft ) ? ( string.IsNullOrEmpty( control.buttons.left ) ? false : Input.GetButton( control.buttons.left ) ) : Input.GetKey( keyControl.buttons.left.Value ); } }
		public virtual bool isButtonRight { get { return string.IsNullOrEmpty( control.buttons.kRight ) ? ( string.IsNullOrEmpty( control.buttons.right ) ? false : Input.GetButton( control.buttons.right ) ) : Input.GetKey( keyControl.buttons.right.Value ); } }
		public virtual bool isButtonBack { get { return string.IsNullOrEmpty( control.buttons.kBack ) ? ( string.IsNullOrEmpty( control.buttons.back ) ? false : Input.GetButton( control.buttons.back ) ) : Input.GetKey( keyControl.buttons.back.Value ); } }
		public virtual bool isButtonStart { get { return string.IsNullOrEmpty( control.buttons.kStart ) ? ( string.IsNullOrEmpty( control.buttons.start ) ? false : Input.GetButton( control.buttons.start ) ) : Input.GetKey( keyControl.buttons.start.Value ); } }

		/// <summary>
		/// Same order of sources, but true only during the frame the button or key went down.
		/// </summary>
		public virtual bool isButtonDownA { get { return string.IsNullOrEmpty( control.buttons.kA ) ? ( string.IsNullOrEmpty( control.buttons.a ) ? false : Input.GetButtonDown( control.buttons.a ) ) : Input.GetKeyDown( keyControl.buttons.a.Value ); } }
		public virtual bool isButtonDownB { get { return string.IsNullOrEmpty( control.buttons.kB ) ? ( string.IsNullOrEmpty( control.buttons.b ) ? false : Input.GetButtonDown( control.buttons.b ) ) : Input.GetKeyDown( keyControl.buttons.b.Value ); } }
		public virtual bool isButtonDownX { get { return string.IsNullOrEmpty( control.buttons.kX ) ? ( string.IsNullOrEmpty( control.buttons.x ) ? false : Input.GetButtonDown( control.buttons.x ) ) : Input.GetKeyDown( keyControl.buttons.x.Value ); } }
		public virtual bool isButtonDownY { get { return string.IsNullOrEmpty( control.buttons.kY ) ? ( string.IsNullOrEmpty( control.buttons.y ) ? false : Input.GetButtonDown( control.buttons.y ) ) : Input.GetKeyDown( keyControl.buttons.y.Value ); } }
		public virtual bool isButtonDownLeft { get { return string.IsNullOrEmpty( control.buttons.kLeft ) ? ( string.IsNullOrEmpty( control.buttons.left ) ? false : Input.GetButtonDown( control.buttons.left ) ) : Input.GetKeyDown( keyControl.buttons.left.Value ); } }
		public virtual bool isButtonDownRight { get { return string.IsNullOrEmpty( control.buttons.kRight ) ? ( string.IsNullOrEmpty( control.buttons.right ) ? false : Input.GetButtonDown( control.buttons.right ) ) : Input.GetKeyDown( keyControl.buttons.right.Value ); } }
		public virtual bool isButtonDownBack { get { return string.IsNullOrEmpty( control.buttons.kBack ) ? ( string.IsNullOrEmpty( control.buttons.back ) ? false : Input.GetButtonDown( control.buttons.back ) ) : Input.GetKeyDown( keyControl.buttons.back.Value ); } }
		public virtual bool isButtonDownStart { get { return string.IsNullOrEmpty( control.buttons.kStart ) ? string.IsNullOrEmpty( control.buttons.start ) ? false : Input.GetButtonDown( control.buttons.start ) : Input.GetKeyDown( keyControl.buttons.start.Value ); } }

		/// <summary>
		/// True only during the frame of release, with the same key-over-button order.
		/// </summary>
		public virtual bool isButtonUpA { get { return string.IsNullOrEmpty( control.buttons.kA ) ? string.IsNullOrEmpty( control.buttons.a ) ? false : Input.GetButtonUp( control.buttons.a ) : Input.GetKeyUp( keyControl.buttons.a.Value ); } }
		public virtual bool isButtonUpB { get { return string.IsNullOrEmpty( control.buttons.kB ) ? ( string.IsNullOrEmpty( control.buttons.b ) ? false : Input.GetButtonUp( control.buttons.b ) ) : Input.GetKeyUp( keyControl.buttons.b.Value ); } }
		public virtual bool isButtonUpX { get { return string.IsNullOrEmpty( control.buttons.kX ) ? ( string.IsNullOrEmpty( control.buttons.x ) ? false : Input.GetButtonUp( control.buttons.x ) ) : Input.GetKeyUp( keyControl.buttons.x.Value ); } }
		public virtual bool isButtonUpY { get { return string.IsNullOrEmpty( control.buttons.kY ) ? ( string.IsNullOrEmpty( control.buttons.y ) ? false : Input.GetButtonUp( control.buttons.y ) ) : Input.GetKeyUp( keyControl.buttons.y.Value ); } }
		public virtual bool isButtonUpLeft { get { return string.IsNullOrEmpty( control.buttons.kLeft ) ? ( string.IsNullOrEmpty( control.buttons.left ) ? false : Input.GetButtonUp( control.buttons.left ) ) : Input.GetKeyUp( keyControl.buttons.left.Value ); } }
		public virtual bool isButtonUpRight { get { return string.IsNullOrEmpty( control.buttons.kRight ) ? ( string.IsNullOrEmpty( control.buttons.right ) ? false : Input.GetButtonUp( control.buttons.right ) ) : Input.GetKeyUp( keyControl.buttons.right.Value ); } }
		public virtual bool isButtonUpBack { get { return string.IsNullOrEmpty( control.buttons.kBack ) ? ( string.IsNullOrEmpty( control.buttons.back ) ? false : Input.GetButtonUp( control.buttons.back ) ) : Input.GetKeyUp( keyControl.buttons.back.Value ); } }
		public virtual bool isButtonUpStart { get { return string.IsNullOrEmpty( control.buttons.kStart ) ? ( string.IsNullOrEmpty( control.buttons.start ) ? false : Input.GetButtonUp( control.buttons.start ) ) : Input.GetKeyUp( keyControl.buttons.start.Value ); } }

		/// <summary>
		/// A bound button (bLeft) gives 1 or 0 and hides the key and axis. Otherwise a bound key
		/// gives 1 or 0. Otherwise the axis returns the raw Input.GetAxis value, with no direction
		/// scaling or dead zone. If nothing is bound, the result is 0.
		/// </summary>
		public virtual float triggerLeft { get { return string.IsNullOrEmpty( control.triggers.bLeft ) ? ( string.IsNullOrEmpty( control.triggers.kLeft ) ? (  string.IsNullOrEmpty( control.triggers.left ) ? 0 : Input.GetAxis( control.triggers.left ) ) : Input.GetKey( keyControl.triggers.left.Value ) ? 1: 0 ) : Input.GetButton( control.triggers.bLeft )? 1: 0; } }
		public virtual float triggerRight { get { return string.IsNullOrEmpty( control.triggers.bRight ) ? ( string.IsNullOrEmpty( control.triggers.kRight ) ? ( string.IsNullOrEmpty( control.triggers.right ) ? 0 : Input.GetAxis( control.triggers.right ) ) : Input.GetKey( keyControl.triggers.right.Value ) ? 1: 0 ) : Input.GetButton( control.triggers.bRight )? 1: 0; } }

		/// <summary>
		/// Reads the key, then the button, then the axis. Through the axis, left means the value
		/// times dirPadHorizontal is below 0, so even -0.1 counts as pressed, since no dead zone
		/// applies here.
		/// </summary>
		public virtual bool isDPadLeft {
			get { 
				if( !string.IsNullOrEmpty( control.dPad.kLeft ) )
					return Input.GetKey( keyControl.dPad.left.Value );

				if( !string.IsNullOrEmpty( control.dPad.left ) ) {
					// Logs the first device id and the button name on every read that reaches this
					// branch; names must hold at least one entry or the index throws.
					Debug.LogFormat( " --- {0}; {1}", names[ 0 ], control.dPad.left );
					return Input.GetButton( control.dPad.left );
				}

				return string.IsNullOrEmpty( control.dPad.horizontal ) ? false : Input.GetAxis( control.dPad.horizontal ) * dirPadHorizontal < 0; 
			}
		}
		public virtual bool isDPadRight {
			get { 
				// Mirror of isDPadLeft without the logging; right needs the scaled axis above 0.
				return string.IsNullOrEmpty( control.dPad.kRight ) ? ( string.IsNullOrEmpty( control.dPad.right ) ? ( string.IsNullOrEmpty( control.dPad.horizontal ) ? false : Input.GetAxis( control.dPad.horizontal ) * dirPadHorizontal > 0 ) : Input.GetButton( control.dPad.right ) ) : Input.GetKey( keyControl.dPad.right.Value ); 
			}
		}
		public virtual bool isDPadUp {
			get { 
				// Up needs a positive scaled vertical axis and down a negative one; the d-pad is
				// not negated, unlike the vertical sticks.
				return string.IsNullOrEmpty( control.dPad.kUp ) ? ( string.IsNullOrEmpty( control.dPad.up ) ? ( string.IsNullOrEmpty( control.dPad.vertical ) ? false : Input.GetAxis( control.dPad.vertical ) * dirPadVertical > 0 ) : Input.GetButton( control.dPad.up ) ) : Input.GetKey( keyControl.dPad.up.Value ); 
			}
		}
		public virtual bool isDPadDown {
			get { 
				return string.IsNullOrEmpty( control.dPad.kDown ) ? ( string.IsNullOrEmpty( control.dPad.down ) ? ( string.IsNullOrEmpty( control.dPad.vertical ) ? false : Input.GetAxis( control.dPad.vertical ) * dirPadVertical < 0 ) : Input.GetButton( control.dPad.down ) ) : Input.GetKey( keyControl.dPad.down.Value ); 
			}
		}


		/// <summary>
		/// Scaled reading with the dead zone applied: 0.2 gives 0 and -0.6 gives -0.6.
		/// </summary>
		public virtual float stickLeftHorizontal {
			get { 
				float tmp = Input.GetAxis( control.sticks.leftHorizontal ) * dirStickLeftHorizontal;
				return Mathf.Abs( tmp ) < DEAD_ZONE_RAW ? 0: tmp; 
			}
		}
		public virtual float stickLeftVertical {
			get { 
				float tmp = Input.GetAxis( control.sticks.leftVertical ) * dirStickLeftVertical;
				// Vertical values are negated after the dead zone, so a raw 0.8 comes out as -0.8
				// and a raw -0.5 as 0.5.
				return Mathf.Abs( tmp ) < DEAD_ZONE_RAW ? 0 : -tmp; 
			}
		}
		public virtual float stickRightHorizontal {
			get { 
				// An unbound right axis gives 0, which the dead zone then also returns as 0.
				float tmp = string.IsNullOrEmpty( control.sticks.rightHorizontal ) ? 0 : Input.GetAxis( control.sticks.rightHorizontal ) * dirStickRigthHorizontal;
				return Mathf.Abs( tmp ) < DEAD_ZONE_RAW ? 0 : tmp; 
			}
		}
		public virtual float stickRightVertical {
			get { 
				// Negated like the left vertical stick.
				float tmp = string.IsNullOrEmpty( control.sticks.rightVertical ) ? 0 : Input.GetAxis( control.sticks.rightVertical ) * dirStickRightVertical;
				return Mathf.Abs( tmp ) < DEAD_ZONE_RAW ? 0 : -tmp; 
			}
		}

		public virtual GameObject customer { get; set; }
		#endregion
	}
}
