/*
 * Root of the devices XML: an optional keyboard element and any number of pad elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quantized.Controllers.Devices.Xml
{
	[XmlRoot("devices")]
	[System.Serializable]
	public class Devices
	{
		[XmlElement("keyboard")]
		public Keyboard keyboard;

		[XmlElement("pad")]
		public List<Pad> pads;
	}
}
