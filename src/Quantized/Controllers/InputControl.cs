/*
 * Tracks connected input devices and hands them out to game objects. Awake parses pad definitions
 * from padsDef and builds the keyboard control. Start wraps the keyboard, and Update rescans
 * joystick names every REFRESH_REPEAT_TIME seconds, updates the keyboard and polls all controls
 * for a pressed button. GetControl waits in a coroutine until an unclaimed control presses a
 * button, marks it with the caller as customer and passes it on. ReturnControl clears that mark.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Quantized.Controllers.Devices.Xml;
using Quantized.Controllers.Devices;

namespace Quantized.Controllers
{
    public class InputControl : SingleDontDestroy<InputControl>
    {
        public static readonly Int32 MAX_CONTROLLS_COUNT = 4;

        /// <summary>
        /// Seconds between joystick rescans in Update.
        /// </summary>
        public static readonly Single REFRESH_REPEAT_TIME = 0.5f;
        /// <summary>
        /// A pad whose first all-type entry has an id containing this text becomes the fallback
        /// definition for unknown joystick names.
        /// </summary>
        public static readonly String DEFAULT = "default";

        #region list
        /// <summary>
        /// Pairs a device name (a joystick name or keyboard) with its control. A rescan keeps a
        /// connection only while the name and slot id still match.
        /// </summary>
        [Serializable]
        public class InputConnected
        {
            public InputConnected(String id, IControl control)
            {
                this.name = id;
                this.control = control;
            }

            public String name { get; private set; }
            public IControl control { get; private set; }
        }

        public TextAsset padsDef;

        public List<InputConnected> connected = new List<InputConnected>();

        /// <summary>
        /// Time.time after which the next rescan runs; starting at 0 makes the first Update past
        /// time zero rescan at once.
        /// </summary>
        private Single currentTimeForUpdate;

        private List<Devices.Xml.DeviceType> allDefControls;
        /// <summary>
        /// The fallback definition. It stays null when no pad is marked default, and then unmatched
        /// joysticks get no control.
        /// </summary>
        private Devices.Xml.DeviceType defaultControl;

        /// <summary>
        /// Created in Start and appended to every rebuilt list, so the keyboard is never reported
        /// as removed.
        /// </summary>
        private InputConnected keyboardControl;
        private ControlKeyboard cKeyboard;
        #endregion

        #region delegate
        [Serializable]
        public class EventNewControl : UnityEngine.Events.UnityEvent<IControl> { }
        [Serializable]
        public class EventRemoveControl : UnityEngine.Events.UnityEvent<IControl> { }
        [Serializable]
        public class EventButtonPressControl : UnityEngine.Events.UnityEvent<IControl, ButtonPress> { }

        /// <summary>
        /// any means nothing matched and each is the wildcard for waits; IsPressed reports only a
        /// through right.
        /// </summary>
        public enum ButtonPress
        {
            any = -1,
            each = 0,
            a = 1,
            b = 2,
            x = 3,
            y = 4,
            start = 5,
            left = 6,
            right = 7,
            dpUp = 8,
            dpDown = 9,
            dpLeft = 10,
            dpRight = 11
        }

        /// <summary>
        /// Checks buttons reported pressed in the fixed order a, b, x, y, start, left, right and
        /// returns the first that passes the filter. With A and B pressed and b awaited, A is
        /// skipped and b is returned. With no match, pressed is any.
        /// </summary>
        private Boolean IsPressed(InputConnected ic, ButtonPress waitForButton, out ButtonPress pressed)
        {
            if (ic.control.isButtonA)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.a)
                {
                    pressed = ButtonPress.a;
                    return true;
                }
            }
            if (ic.control.isButtonB)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.b)
                {
                    pressed = ButtonPress.b;
                    return true;
                }
            }
            if (ic.control.isButtonX)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.x)
                {
                    pressed = ButtonPress.x;
                    return true;
                }
            }
            if (ic.control.isButtonY)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.y)
                {
                    pressed = ButtonPress.y;
                    return true;
                }
            }
            if (ic.control.isButtonStart)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.start)
                {
                    pressed = ButtonPress.start;
                    return true;
                }
            }
            if (ic.control.isButtonLeft)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.left)
                {
                    pressed = ButtonPress.left;
                    return true;
                }
            }
            if (ic.control.isButtonRight)
            {
                if (waitForButton == ButtonPress.each || waitForButton == ButtonPress.right)
                {
                    pressed = ButtonPress.right;
                    return true;
                }
            }
            pressed = ButtonPress.any;
            return false;
        }

        public EventNewControl onNewControl;
        public EventRemoveControl onRemoveControl;

        /// <summary>event when a button is pressed on a connected control<br/>
        /// first param control - who pressed the button<br/>
        /// second param button - which button was pressed</summary>
        public EventButtonPressControl onButtonPressControl;
        #endregion

        #region Get static var
        public static string streamAssets
        {
            get
            { //**** for java file API
                return "jar:file://" + UnityEngine.Application.dataPath + "!/assets";
            }
        }
        #endregion

        /// <summary>
        /// Only the surviving singleton parses definitions, and that parsing also creates the
        /// cKeyboard that Start needs.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            if (InputControl.instance == this)
            {
                LoadControls();
            }
        }

        public void Start()
        {
            // The keyboard gets its onNewControl here but enters connected only at the first
            // rescan.
            this.keyboardControl = this.AddControl(this.cKeyboard, "keyboard");
        }



        #region main method
        public void Update()
        {
            if (UnityEngine.Time.time > this.currentTimeForUpdate)
            {
                this.currentTimeForUpdate = UnityEngine.Time.time + InputControl.REFRESH_REPEAT_TIME;
                this.UpdateControls();
            }
            ((ControlKeyboard)this.keyboardControl.control).Update();
            // Polling follows the keyboard's own Update, so this frame's keyboard state is used.
            this.CheckAllControllsPressed();
        }

        /// <summary>request to take control</summary>
        /// <param name="customer">object who took idControl</param>
        /// <param name="evt">event where to transfer id Control when the player presses the button</param>
        /// <param name="waitForButton">whait for a button (if each - then all buttons)<br/>
        /// if idControl not found/added - the evt not call</param>
        public void GetControl(UnityEngine.GameObject customer, Action<IControl> evt, ButtonPress waitForButton = ButtonPress.each)
        {
            if (evt != null)
            {
                // Several requests may wait at once; each coroutine claims the first free control
                // it sees pressing the button.
                this.StartCoroutine(this.WaitForControl(evt, waitForButton, customer));
            }
        }

        public void ReturnControl(IControl ic)
        {
            // Matched by reference; an unknown control is ignored.
            InputControl.InputConnected IC = connected.Find(x => x.control == ic);
            if (IC != null)
            {
                IC.control.customer = null;
            }
        }
        #endregion

        #region private mehod
        /// <summary>
        /// Polls every 0.05 s and keeps looping until some control with no customer passes
        /// IsPressed. The claim and the callback happen once, then the coroutine ends.
        /// </summary>
        private System.Collections.IEnumerator WaitForControl(Action<IControl> evt, ButtonPress waitForButton, UnityEngine.GameObject customer)
        {
            ButtonPress pressed = ButtonPress.any;
            while (true)
            {
                foreach (InputControl.InputConnected ic in this.connected)
                {
                    if (ic.control.customer == null)
                    {
                        if (this.IsPressed(ic, waitForButton, out pressed) == true)
                        {
                            ic.control.customer = customer;
                            evt.Invoke(ic.control);
                            yield break;
                        }
                    }
                }
                yield return new UnityEngine.WaitForSeconds(0.05f);
            }
        }

        void UpdateControls()
        {
            // Slot i of Unity's joystick list becomes control id i + 1, so slot 0 is id 1. Empty
            // names mark free slots and are skipped.
            String[] devs = UnityEngine.Input.GetJoystickNames();
            List<InputConnected> save = new List<InputConnected>(devs.Length);
            for (Int32 i = 0, max = devs.Length; i < max; i++)
            {
                String currentName = devs[i];
                if (String.IsNullOrEmpty(currentName) == false)
                {
                    Int32 indexId = i + 1;

                    // A connection is reused only if its name contains this joystick name and it
                    // sits in the same slot; a pad that moves slot gets a new control.
                    InputConnected saveContinue = connected.Find(c => c.name.Contains(currentName) && c.control.id == indexId);
                    if (saveContinue == null)
                    {
                        //create
                        Devices.Xml.DeviceType dv = this.FindDevControl(currentName);
                        // With no matching definition and no default, the joystick is left out and
                        // tried again at the next rescan.
                        IControl newControl = this.TakeControl(dv, indexId);
                        if (newControl != null)
                        {
                            save.Add(this.AddControl(newControl, currentName));
                        }
                    }
                    else
                    {
                        //save
                        save.Add(saveContinue);
                    }
                }
            }
            save.Add(this.keyboardControl);

            // Taking the kept entries out of the old list leaves exactly the connections that
            // vanished, which are then reported removed.
            foreach (InputConnected cont in save)
            {
                this.connected.Remove(cont);
            }
            foreach (InputConnected cont in this.connected)
            {
                if (this.onRemoveControl != null)
                {
                    this.onRemoveControl.Invoke(cont.control);
                }
            }

            // Joystick slots come first and the keyboard last; CheckAllControllsPressed picks the
            // first pressing control in this order.
            this.connected = save;
        }


        /// <summary>
        /// Fires onNewControl but does not add the connection to connected; the caller places the
        /// result.
        /// </summary>
        InputConnected AddControl(IControl control, String name)
        {
            InputConnected newConnection = new InputConnected(name, control);
            if (this.onNewControl != null)
            {
                this.onNewControl.Invoke(newConnection.control);
            }
            return newConnection;
        }

        /// <summary>get all devices control names</summary>
        void LoadControls()
        {
            // padsDef must be assigned and hold XML of the Devices type.
            XmlSerializer xs = new XmlSerializer(typeof(Devices.Xml.Devices));
            using (MemoryStream datas = new MemoryStream(this.padsDef.bytes))
            {
                datas.Flush();
                var dev = xs.Deserialize(datas);
                this.allDefControls = this.TakeAllDefControls(dev as Devices.Xml.Devices);
            }
        }

        /// <summary>
        /// Builds the keyboard from the keyboard section, then collects each pad's all-type
        /// entries. A pad marked default is kept aside as defaultControl instead, and a later
        /// default pad replaces an earlier one.
        /// </summary>
        private List<Devices.Xml.DeviceType> TakeAllDefControls(Devices.Xml.Devices dev)
        {
            var retList = new List<Devices.Xml.DeviceType>();
            this.cKeyboard = new ControlKeyboard(dev.keyboard);

            foreach (var defPad in dev.pads)
            {
                var devicesForAll = from cd in defPad.types where cd.Type == Devices.Xml.DeviceType.Types.all select cd;
                if (this.IsTakeDefault(devicesForAll) == false)
                {
                    retList.AddRange(devicesForAll);
                }
            }
            return retList;
        }

        bool IsTakeDefault(IEnumerable<Devices.Xml.DeviceType> devices)
        {
            // Only the first all-type entry decides; a pad with none is never the default.
            if (devices.Count() < 1)
            {
                return false;
            }
            var f = devices.First();
            if (f != null && f.id.Exists(x => x.Contains(InputControl.DEFAULT)))
            {
                this.defaultControl = f;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches when any id of a definition is a substring of the joystick name. The first
        /// definition in file order wins; otherwise the fallback is returned, which may be null.
        /// </summary>
        Devices.Xml.DeviceType FindDevControl(String id)
        {
            foreach (var all in this.allDefControls)
            {
                if (all.id.Exists(p => id.Contains(p)))
                {
                    return all;
                }
            }
            return this.defaultControl;
        }

        IControl TakeControl(Devices.Xml.DeviceType dev, Int32 indexId)
        {
            if (dev != null)
            {
                return new ControlPad(dev, indexId);
            }
            return null;
        }


        //**** Event Buttons
        /// <summary>check all controlles on pressed buttons</summary>
        /// <param name="waitForButton">button to wait for (each - any button)</param>
        /// <returns>first cotroller who pressed</returns>
        private InputConnected CheckAllControllsPressed(ButtonPress waitForButton = ButtonPress.each)
        {
            InputConnected control = null;
            ButtonPress pressed = ButtonPress.any;
            // Only the first control with a matching button raises onButtonPressControl, so there
            // is at most one event per Update.
            foreach (var con in this.connected)
            {
                if (this.IsPressed(con, waitForButton, out pressed) == true)
                {
                    control = con;
                    break;
                }
            }
            if (control != null && this.onButtonPressControl != null)
            {
                this.onButtonPressControl.Invoke(control.control, pressed);
            }
            return control;
        }
        #endregion
    }
}
