/*
 * Binding description for one controller type, read by XmlSerializer from attributes on four child
 * elements. Plain fields such as a or left hold raw joystick button or axis numbers as text. The
 * k-prefixed fields hold keyboard key names, and on triggers the b-prefixed fields hold button
 * numbers. ControlPad clones an instance and rewrites these strings in place for its slot.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

using Quantized.Controllers.Devices.Xml;

namespace Quantized.Controllers.Devices.Xml {
	
	[Serializable]
	public class Control: ICloneable{
		[XmlElement("buttons")]
		public Buttons buttons;
		[Serializable]
		public class Buttons: ICloneable{
			[XmlAttribute("a")]
			public string a;
			[XmlAttribute("b")]
			public string b;
			[XmlAttribute("x")]
			public string x;
			[XmlAttribute("y")]
			public string y;
			[XmlAttribute("kA")]
			public string kA;
			[XmlAttribute("kB")]
			public string kB;
			[XmlAttribute("kX")]
			public string kX;
			[XmlAttribute("kY")]
			public string kY;

			[XmlAttribute("left")]
			public string left;
			[XmlAttribute("right")]
			public string right;
			[XmlAttribute("kLeft")]
			public string kLeft;
			[XmlAttribute("kRight")]
			public string kRight;
			[XmlAttribute("start")]
			public string start;
			[XmlAttribute("back")]
			public string back;
			[XmlAttribute("kStart")]
			public string kStart;
			[XmlAttribute("kBack")]
			public string kBack;

			/// <summary>
			/// MemberwiseClone is enough here, since every field is a string or bool; assigning a
			/// new string on the copy does not change the original.
			/// </summary>
			public object Clone(){
				return this.MemberwiseClone();
			}
		}

		[XmlElement("triggers")]
		public Triggers triggers;
		[Serializable]
		public class Triggers: ICloneable{
			[XmlAttribute("left")]
			public string left;
			[XmlAttribute("right")]
			public string right;
			[XmlAttribute("kLeft")]
			public string kLeft;
			[XmlAttribute("kRight")]
			public string kRight;
			[XmlAttribute("bLeft")]
			public string bLeft;
			[XmlAttribute("bRight")]
			public string bRight;

			public object Clone(){
				return this.MemberwiseClone();
			}
		}

		[XmlElement("dPad")]
		public DPad dPad;
		[Serializable]
		public class DPad: ICloneable{
			[XmlAttribute("vertical")]
			public string vertical;
			[XmlAttribute("horizontal")]
			public string horizontal;
			[XmlAttribute("left")]
			public string left;
			[XmlAttribute("right")]
			public string right;
			[XmlAttribute("up")]
			public string up;
			[XmlAttribute("down")]
			public string down;
			[XmlAttribute("kLeft")]
			public string kLeft;
			[XmlAttribute("kRight")]
			public string kRight;
			[XmlAttribute("kUp")]
			public string kUp;
			[XmlAttribute("kDown")]
			public string kDown;
			/// <summary>
			/// Absent invert attributes deserialize to false.
			/// </summary>
			[XmlAttribute("invertHorizontal")]
			public bool invertHorizontal;
			[XmlAttribute("invertVertical")]
			public bool invertVertical;

			public object Clone(){
				return this.MemberwiseClone();
			}
		}

		[XmlElement("sticks")]
		public Sticks sticks;
		[Serializable]
		public class Sticks: ICloneable{
			[XmlAttribute("leftHorizontal")]
			public string leftHorizontal;
			[XmlAttribute("leftVertical")]
			public string leftVertical;
			[XmlAttribute("rightHorizontal")]
			public string rightHorizontal;
			[XmlAttribute("rightVertical")]
			public string rightVertical;
			[XmlAttribute("invertLeftHorizontal")]
			public bool invertLeftHorizontal;
			[XmlAttribute("invertLeftVertical")]
			public bool invertLeftVertical;
			[XmlAttribute("invertRightHorizontal")]
			public bool invertRightHorizontal;
			[XmlAttribute("invertRightVertical")]
			public bool invertRightVertical;

			public object Clone(){
				return this.MemberwiseClone();
			}
		}
		/// <summary>
		/// Gives the outer copy its own four section objects, so assigning new strings to them
		/// leaves this instance unchanged. Every section must be present: a missing XML element
		/// leaves its field null, and the Clone call on it then throws NullReferenceException.
		/// </summary>
		public object Clone(){
			Control clon = (Control)this.MemberwiseClone();
			clon.buttons = (Buttons)clon.buttons.Clone();
			clon.triggers = (Triggers)clon.triggers.Clone();
			clon.dPad = (DPad)clon.dPad.Clone();
			clon.sticks = (Sticks)clon.sticks.Clone();
			return clon;
		}

	}
}
