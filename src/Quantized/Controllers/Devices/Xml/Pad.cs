/*
 * Named pad entry holding one DeviceType for each type element under it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quantized.Controllers.Devices.Xml
{
	[System.Serializable]
	public class Pad
	{
		[XmlAttribute("name")]
		public string name;

		[XmlElement("type")]
		public List<DeviceType> types;
	}
}
