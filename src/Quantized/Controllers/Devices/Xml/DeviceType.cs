using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Quantized.Controllers.Devices.Xml{
	[Serializable]

	public class DeviceType{
		public enum Types{
			[XmlEnum("all")]
			all = 0x0,
			[XmlEnum("windows")]
			windows = 0x1,
			[XmlEnum("linux")]
			linux = 0x2,
			[XmlEnum("macos")]
			macos = 0x3,
			[XmlEnum("ios")]
			ios = 0x4,
			[XmlEnum("android")]
			android = 0x5
		}



		[XmlElement("id")]
		public List<string> id;

		/// <summary>
		/// Stays null when the system attribute is absent. XmlSerializer can't map a nullable
		/// attribute, so it goes through system and systemSpecified.
		/// </summary>
		private Types? _type = null;
		[XmlIgnore]
		public Types? Type{
			get{
				return this._type;
			}
			set{
				this._type = value;
			}
		}

		[XmlAttribute("system")]
		public Types system{
			get{
				return this._type.GetValueOrDefault();
			}
			set{
				this._type = value;
			}
		}
		[XmlIgnore]
		public bool systemSpecified{
			get{
				return this._type.HasValue;
			}
		}

		[XmlElement("control")]
		public Control control;
	}
}
