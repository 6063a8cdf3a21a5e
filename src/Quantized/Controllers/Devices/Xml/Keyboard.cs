/*
 * Keyboard bindings read from XML attributes straight into Unity KeyCode values, so each attribute
 * must name a KeyCode member. An absent attribute leaves its field at the enum's default. The
 * XmlType names keep these nested classes distinct from Control's Buttons, Triggers and DPad
 * types, which share the same class names.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

using Quantized.Controllers.Devices.Xml;

namespace Quantized.Controllers.Devices.Xml {
	[Serializable]
	public class Keyboard{
		[XmlElement("buttons")]
		public Buttons buttons;
		[Serializable]
		[XmlType("keyboardButtons")]
		public class Buttons{
			[XmlAttribute("a")]
			public KeyCode a;
			[XmlAttribute("b")]
			public KeyCode b;
			[XmlAttribute("x")]
			public KeyCode x;
			[XmlAttribute("y")]
			public KeyCode y;

			[XmlAttribute("left")]
			public KeyCode left;
			[XmlAttribute("right")]
			public KeyCode right;
			[XmlAttribute("start")]
			public KeyCode start;
			[XmlAttribute("back")]
			public KeyCode back;
		}

		[XmlElement("triggers")]
		public Triggers triggers;
		[Serializable]
		[XmlType("keyboardTriggers")]
		public class Triggers{
			[XmlAttribute("left")]
			public KeyCode left;
			[XmlAttribute("right")]
			public KeyCode right;
		}

		[XmlElement("dPad")]
		public DPad dPad;
		[Serializable]
		[XmlType("keyboardDPad")]
		public class DPad{
			[XmlAttribute("left")]
			public KeyCode left;
			[XmlAttribute("right")]
			public KeyCode right;
			[XmlAttribute("up")]
			public KeyCode up;
			[XmlAttribute("down")]
			public KeyCode down;
		}
	}
}
