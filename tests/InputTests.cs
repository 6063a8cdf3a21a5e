/*
 * Tests how controls are found, claimed and read from an XML device layout, from the shipped
 * devices.xml down to single joystick buttons and axes. Controls places a camera and an
 * InputControl whose new-control, remove and button-press events append to added, removed and
 * pressed; Pad writes a one-type pad entry for a custom layout; ShippedPad deserializes the
 * shipped layout and takes one pad's first type. Joystick names, held keys, axes and the mouse are
 * set through Host, and frames let InputControl poll. The last test checks which singletons
 * survive a scene reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quantized.Controllers;
using Quantized.Controllers.Devices;
using Quantized.Controllers.Devices.Xml;
using Quantized.Game.SaveDatas.Achieve;
using Quantized.Game.AchievementsUse.UI;
using UnityEngine;
using Xunit;
using DeviceType = Quantized.Controllers.Devices.Xml.DeviceType;

namespace Tests
{
    public class InputTests : Scene
    {
        readonly List<IControl> added = new List<IControl>(), removed = new List<IControl>();
        readonly List<string> pressed = new List<string>();

        InputControl Controls(string layout = null)
        {
            Place<Camera>(c => c.transform.position = new Vector3(0, 0, -10));
            return Place<InputControl>(i =>
            {
                // The fields and events are set while the object is still inactive, so the
                // listeners are in place before InputControl starts and reports its first
                // controls.
                i.padsDef = new TextAsset(layout ?? Layout);
                i.onNewControl = new InputControl.EventNewControl();
                i.onNewControl.AddListener(added.Add);
                i.onRemoveControl = new InputControl.EventRemoveControl();
                i.onRemoveControl.AddListener(removed.Add);
                i.onButtonPressControl = new InputControl.EventButtonPressControl();
                // Each press is recorded as "<control id> <button>", such as "1 b".
                i.onButtonPressControl.AddListener((c, b) => pressed.Add(c.id + " " + b));
            });
        }

        static string Pad(string system, string id, string a)
        {
            // Only button a is mapped; the other control groups are empty elements.
            return "<pad><type system=\"" + system + "\"><id>" + id + "</id><control><buttons a=\"" + a + "\" /><triggers /><dPad /><sticks /></control></type></pad>";
        }

        static DeviceType ShippedPad(int index)
        {
            // The layout is deserialized afresh on each call, so a caller can edit the returned
            // type without affecting later calls.
            var devices = (Devices)new XmlSerializer(typeof(Devices)).Deserialize(new StringReader(Layout));
            return devices.pads[index].types[0];
        }

        [Fact]
        public void ShippedLayoutGivesKeyboardNamedPadAndFallback()
        {
            Host.joysticks = new[] { "USB Gamepad", "Arcade Stick" };
            var input = Controls();
            Frames(1);
            Host.Hold("1 button 0", true);
            Host.Hold("2 button 1", true);
            Host.Hold(KeyCode.Return, true);
            // Joystick 1 gets the pad whose first name is "default", with A on button 0; joystick
            // 2 matches "Arcade Stick", with A on button 1; the keyboard comes last, with A on
            // Return.
            Assert.Equal(new[] { "default", "Arcade Stick", "keyboard" }, input.connected.Select(c => c.control.names[0]));
            Assert.All(input.connected, c => Assert.True(c.control.isButtonA));
        }

        [Fact]
        public void LayoutKeepsSystemAllTakesFirstMatchAndDefaultKeys()
        {
            Host.joysticks = new[] { "Arcade Stick", "Old Pad" };
            // The "windows" and "android" entries would put A on button 5 or 6, yet A reads button
            // 1, so only "all" entries are used. "Arcade Stick" takes the earlier "Stick" entry
            // rather than its own exact name, and "Old Pad" falls back to the "a default" entry.
            var input = Controls("<devices>" + Pad("all", "a default", "0") + Pad("windows", "Stick", "5") + Pad("android", "Stick", "6") + Pad("all", "Stick", "1") + Pad("all", "Arcade Stick", "2") + "</devices>");
            Frames(1);
            Host.Hold("1 button 1", true);
            Host.Hold("2 button 0", true);
            Host.Hold(KeyCode.Space, true);
            Assert.Equal(new[] { "Stick", "a default" }, input.connected.Take(2).Select(c => c.control.names[0]));
            Assert.True(input.connected[0].control.isButtonA && input.connected[1].control.isButtonA);
            // This layout has no keyboard element, yet Space still reads as B on the keyboard.
            Assert.True(input.connected[2].control.isButtonB);
        }

        [Fact]
        public void JoysticksArePolledAddedAndRemovedWhileTheKeyboardStays()
        {
            var input = Controls();
            Frames(1);
            // An empty name marks an empty slot, so only slot 2 holds a joystick, and its
            // control's id is that slot number.
            Host.joysticks = new[] { "", "USB Gamepad" };
            Frames(4);
            // After four more frames only the keyboard has been added; the pad arrives within two
            // more frames, so joysticks are not checked every frame.
            Assert.Single(added);
            Frames(2);
            Assert.Equal(2, added[1].id);
            Host.joysticks = new[] { "", "" };
            Frames(6);
            Assert.Same(added[1], removed.Single());
            // The keyboard is never removed along with the pads.
            Assert.Same(added[0], input.connected.Single().control);
        }

        [Fact]
        public void GetControlHandsTheWantedButtonsControlOnceUntilReturned()
        {
            Host.joysticks = new[] { "USB Gamepad" };
            var input = Controls();
            Frames(1);
            IControl first = null, second = null;
            var player = new GameObject("player");
            input.GetControl(player, c => first = c, InputControl.ButtonPress.b);
            Host.Hold("1 button 0", true);
            Frames(1);
            // This request asked for B, so holding A (button 0) does not hand the pad over.
            Assert.Null(first);
            Host.Hold("1 button 1", true);
            Frames(1);
            Assert.Equal(1, first.id);
            Assert.Same(player, first.customer);
            input.GetControl(new GameObject("second"), c => second = c);
            Frames(2);
            // The only pad is already claimed, so the second request waits even though its buttons
            // are still held.
            Assert.Null(second);
            input.ReturnControl(first);
            Frames(1);
            // Once returned, the same control goes to the waiting request.
            Assert.Same(first, second);
        }

        [Fact]
        public void TheKeyboardIsReturnedAndClaimedAgainAndItsSticksFollowThePointer()
        {
            var input = Controls();
            Frames(1);
            IControl first = null, second = null;
            input.GetControl(new GameObject("first"), c => first = c);
            Host.Hold(KeyCode.Space, true);
            Frames(1);
            input.ReturnControl(first);
            // Returning a control clears its customer at once, without waiting for a frame.
            Assert.Null(first.customer);
            var next = new GameObject("next");
            next.transform.position = new Vector3(1, 1);
            input.GetControl(next, c => second = c);
            Frames(1);
            Assert.Same(first, second);
            Host.mouse = new Vector3(4, 5);
            Host.Hold(KeyCode.Z, true);
            Host.Hold(KeyCode.W, true);
            Frames(1);
            // The pointer at (4, 5) lies (3, 4) from the customer at (1, 1); scaled to length 1
            // this gives the 0.6 and 0.8 stick values.
            Assert.Equal(0.6f, second.stickLeftHorizontal, 4);
            Assert.Equal(0.8f, second.stickRightVertical, 4);
            Assert.True(second.triggerLeft == 1 && second.isDPadUp && !second.isDPadDown);
        }

        [Fact]
        public void ButtonEventsReportTheFirstControlAndButtonInOrder()
        {
            Host.joysticks = new[] { "USB Gamepad" };
            Controls();
            Frames(1);
            Host.Hold("1 button 7", true);
            Host.Hold("1 button 1", true);
            Host.Hold(KeyCode.Return, true);
            Frames(1);
            // Only one event is raised: joystick 1's B is reported, while button 7 and the
            // keyboard's Return add nothing.
            Assert.Equal(new[] { "1 b" }, pressed);
        }

        [Fact]
        public void PadReadsButtonsTriggersDPadAndSticksOfItsJoystick()
        {
            var pad = new ControlPad(ShippedPad(0), 2);
            Host.Hold("2 button 0", true);
            Host.SetAxis("2 9th axis", 0.5f);
            Host.SetAxis("2 6th axis", -1);
            Host.SetAxis("2 X axis", 0.34f);
            Host.SetAxis("2 Y axis", 0.8f);
            Host.SetAxis("2 4th axis", -0.5f);
            // isButtonDownA is already true before any frame; the 6th axis at -1 reads as d-pad
            // left.
            Assert.True(pad.isButtonA && pad.isButtonDownA && !pad.isButtonB && pad.isDPadLeft && !pad.isDPadRight);
            // 0.34 on X reads as 0, so small stick values are cut off; Y at 0.8 reads as -0.8, so
            // vertical is reported negated.
            Assert.Equal(new[] { 0.5f, 0, -0.8f, -0.5f }, new[] { pad.triggerLeft, pad.stickLeftHorizontal, pad.stickLeftVertical, pad.stickRightHorizontal });
            Frames(1);
            Host.Hold("2 button 0", false);
            // After one frame the release registers as button up.
            Assert.True(pad.isButtonUpA && !pad.isButtonDownA);
        }

        [Fact]
        public void PadPrefersKeyThenButtonAndFillsKeyTemplates()
        {
            var pad = new ControlPad(ShippedPad(1), 2);
            Host.Hold("2 button 6", true);
            Host.SetAxis("2 5th axis", 1);
            Host.Hold("2 button 9", true);
            Assert.Equal(1, pad.triggerLeft);
            Assert.False(pad.isButtonStart);
            Host.Hold(KeyCode.Joystick2Button9, true);
            // The kStart template "Joystick{0}Button9" is filled in with joystick number 2, so
            // Start follows KeyCode.Joystick2Button9 and ignores "2 button 9".
            Assert.True(pad.isButtonStart && pad.isButtonDownStart && pad.isDPadRight);
            var definition = ShippedPad(0);
            definition.control.triggers.kLeft = "Z";
            definition.control.dPad.kLeft = "A";
            definition.control.dPad.left = "12";
            pad = new ControlPad(definition, 1);
            Host.SetAxis("1 9th axis", 0.5f);
            Host.Hold("1 button 12", true);
            // Once a key is given, it replaces the axis or button: the 9th axis and button 12 no
            // longer count, and only Z and A do.
            Assert.Equal(0, pad.triggerLeft);
            Assert.False(pad.isDPadLeft);
            Host.Hold(KeyCode.A, true);
            Assert.True(pad.isDPadLeft);
        }

        [Fact]
        public void EachPadRewritesItsOwnCopyOfTheDefinition()
        {
            var definition = ShippedPad(0);
            var first = new ControlPad(definition, 1);
            var second = new ControlPad(definition, 2);
            Host.Hold("2 button 0", true);
            Assert.Equal("0", definition.control.buttons.a);
            // Each pad fills in its joystick number on its own copy, so the shared definition
            // keeps "0" and pad 1 does not read joystick 2's button.
            Assert.True(second.isButtonA && !first.isButtonA);
        }

        [Fact]
        public void LayoutReadsBackAsWrittenWithAnAbsentSystemKeptApart()
        {
            var xs = new XmlSerializer(typeof(Devices));
            var devices = (Devices)xs.Deserialize(new StringReader(Layout));
            devices.pads[0].types.Add(new DeviceType { id = new List<string> { "any system" }, control = ShippedPad(0).control });
            var text = new StringWriter();
            xs.Serialize(text, devices);
            var back = (Devices)xs.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(KeyCode.Mouse1, back.keyboard.buttons.right);
            Assert.Equal(KeyCode.S, back.keyboard.dPad.down);
            // The added type has no system attribute, so after a round trip its Type is null
            // rather than the first type's "all".
            Assert.Equal(new DeviceType.Types?[] { DeviceType.Types.all, null }, back.pads[0].types.Select(t => t.Type));
            Assert.Equal("Arcade Stick", back.pads[1].types[0].id[0]);
            Assert.Equal("Joystick{0}Button9", back.pads[1].types[0].control.buttons.kStart);
        }

        [Fact]
        public void SingletonsSurviveOrFollowSceneLoads()
        {
            AchieveLocal last = null;
            AchieveUI ui = null;
            Host.AddScene("level", () => { last = Place<AchieveLocal>(); ui = Place<AchieveUI>(); });
            Application.LoadLevel("level");
            Frames(1);
            var first = last;
            var firstUi = ui;
            Application.LoadLevel("level");
            Frames(2);
            Assert.Same(first, AchieveLocal.instance);
            // A destroyed object converts to false: the copy placed by the reload is destroyed,
            // and the first AchieveLocal lives on.
            Assert.True(first && !last);
            Assert.Same(ui, AchieveUI.instance);
            // AchieveUI does the opposite: the first one is gone after the reload, and instance
            // points at the new one.
            Assert.False(firstUi);
        }
    }
}
