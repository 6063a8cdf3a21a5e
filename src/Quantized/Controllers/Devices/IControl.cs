/*
 * Declares what one input device exposes: an id, a list of names, a claiming GameObject, eight
 * buttons in three boolean sets (plain, Down, Up), two float triggers, four direction-pad booleans
 * and four float stick axes. Each implementation decides how these values are read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quantized.Controllers.Devices {
	/// <summary>
	/// One device as InputControl hands it to a player: its buttons, triggers, direction pad and
	/// sticks, and the customer that has claimed it.
	/// </summary>
	public interface IControl {
		int id { get; }
		List<string> names { get; }
		/// <summary>
		/// Unlike every other member, this one can be set, so a device's claim can change while its
		/// input stays read-only here.
		/// </summary>
		GameObject customer { get; set; }

		bool isButtonA { get; }
		bool isButtonB { get; }
		bool isButtonX { get; }
		bool isButtonY { get; }
		bool isButtonLeft { get; }
		bool isButtonRight { get; }
		bool isButtonBack { get; }
		bool isButtonStart { get; }

		bool isButtonDownA { get; }
		bool isButtonDownB { get; }
		bool isButtonDownX { get; }
		bool isButtonDownY { get; }
		bool isButtonDownLeft { get; }
		bool isButtonDownRight { get; }
		bool isButtonDownBack { get; }
		bool isButtonDownStart { get; }

		bool isButtonUpA { get; }
		bool isButtonUpB { get; }
		bool isButtonUpX { get; }
		bool isButtonUpY { get; }
		bool isButtonUpLeft { get; }
		bool isButtonUpRight { get; }
		bool isButtonUpBack { get; }
		bool isButtonUpStart { get; }

		float triggerLeft { get; }
		float triggerRight { get; }

		bool isDPadLeft { get; }
		bool isDPadRight { get; }
		bool isDPadUp { get; }
		bool isDPadDown { get; }

		float stickLeftHorizontal { get; }
		float stickLeftVertical { get; }
		float stickRightHorizontal { get; }
		float stickRightVertical { get; }
	}
}
