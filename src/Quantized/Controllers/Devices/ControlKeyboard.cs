/*
 * Presents keyboard and mouse input through the IControl members. Button, trigger and d-pad
 * getters ask Unity's Input about the key assigned in a Keyboard map on every read, so the Down
 * and Up variants are true only in the frame the key changes. The four stick axes do not come from
 * keys: Update casts a ray from the mouse through the main camera onto the z = 0 plane and stores
 * the xy direction from the customer to the hit point in both sticks. The customer must be set
 * before Update, because that setter creates the plane and caches the transform that Update reads.
 */
using Quantized.Controllers.Devices.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Quantized.Controllers.Devices
{
    public class ControlKeyboard : IControl
    {
        /// <summary>
        /// Key map read by every button, trigger and d-pad getter; the constructor fills it from
        /// the argument or from DefaultKeyboard.
        /// </summary>
        protected Keyboard keyboard;
        protected Plane rayPlane;
        /// <summary>
        /// Last xy direction from the customer to the mouse hit point; Update keeps the previous
        /// value when the ray misses the plane, so the sticks hold their last reading.
        /// </summary>
        protected Vector3 mouseDirection;
        protected Vector3 mousePosition;

        private GameObject _customer;
        private Transform tmCustomer;

        public ControlKeyboard()
            : this(null)
        {
        }

        /// <summary>
        /// A null map selects DefaultKeyboard; a non-null map is stored and used as it is.
        /// </summary>
        public ControlKeyboard(Keyboard keys)
        {
            if (keys != null)
            {
                this.keyboard = keys;
            }
            else
            {
                this.DefaultKeyboard();
            }

            this.names = new List<string>() { "keyboard" };
        }

        public virtual List<string> names { get; protected set; }

        public virtual int id
        {
            get { return -1; }
        }

        public virtual GameObject customer
        {
            set
            {
                _customer = value;
                // A null value frees the keyboard; the sticks keep the last customer's transform
                // until the next customer is set.
                if (_customer == null)
                {
                    return;
                }
                // Update reads tmCustomer, so the customer must be set before the first Update.
                tmCustomer = _customer.transform;

                rayPlane = new Plane(Vector3.forward, Vector3.zero);

                // The mouse point starts at the customer's x and y with z = 0, and the zero
                // direction leaves all sticks at zero until an Update ray hits the plane.
                mousePosition = new Vector3(tmCustomer.position.x, tmCustomer.position.y);
                mouseDirection = Vector3.zero;
            }
            get
            {
                return _customer;
            }
        }

        public virtual bool isButtonA
        {
            get { return Input.GetKey(keyboard.buttons.a); }
        }

        public virtual bool isButtonB
        {
            get { return Input.GetKey(keyboard.buttons.b); }
        }

        public virtual bool isButtonX
        {
            get { return Input.GetKey(keyboard.buttons.x); }
        }

        public virtual bool isButtonY
        {
            get { return Input.GetKey(keyboard.buttons.y); }
        }

        public virtual bool isButtonLeft
        {
            get { return Input.GetKey(keyboard.buttons.left); }
        }

        public virtual bool isButtonRight
        {
            get { return Input.GetKey(keyboard.buttons.right); }
        }

        public virtual bool isButtonBack
        {
            get { return Input.GetKey(keyboard.buttons.back); }
        }

        public virtual bool isButtonStart
        {
            get { return Input.GetKey(keyboard.buttons.start); }
        }

        public virtual bool isButtonDownA
        {
            get { return Input.GetKeyDown(keyboard.buttons.a); }
        }

        public virtual bool isButtonDownB
        {
            get { return Input.GetKeyDown(keyboard.buttons.b); }
        }

        public virtual bool isButtonDownX
        {
            get { return Input.GetKeyDown(keyboard.buttons.x); }
        }

        public virtual bool isButtonDownY
        {
            get { return Input.GetKeyDown(keyboard.buttons.y); }
        }

        public virtual bool isButtonDownLeft
        {
            get { return Input.GetKeyDown(keyboard.buttons.left); }
        }

        public virtual bool isButtonDownRight
        {
            get { return Input.GetKeyDown(keyboard.buttons.right); }
        }

        public virtual bool isButtonDownBack
        {
            get { return Input.GetKeyDown(keyboard.buttons.back); }
        }

        public virtual bool isButtonDownStart
        {
            get { return Input.GetKeyDown(keyboard.buttons.start); }
        }

        public virtual bool isButtonUpA
        {
            get { return Input.GetKeyUp(keyboard.buttons.a); }
        }

        public virtual bool isButtonUpB
        {
            get { return Input.GetKeyUp(keyboard.buttons.b); }
        }

        public virtual bool isButtonUpX
        {
            get { return Input.GetKeyUp(keyboard.buttons.x); }
        }

        public virtual bool isButtonUpY
        {
            get { return Input.GetKeyUp(keyboard.buttons.y); }
        }

        public virtual bool isButtonUpLeft
        {
            get { return Input.GetKeyUp(keyboard.buttons.left); }
        }

        public virtual bool isButtonUpRight
        {
            get { return Input.GetKeyUp(keyboard.buttons.right); }
        }

        public virtual bool isButtonUpBack
        {
            get { return Input.GetKeyUp(keyboard.buttons.back); }
        }

        public virtual bool isButtonUpStart
        {
            get { return Input.GetKeyUp(keyboard.buttons.start); }
        }

        public virtual float triggerLeft
        {
            // A key is either held or not, so triggers only read 0 or 1, never a partial press.
            get { return Input.GetKey(keyboard.triggers.left) ? 1 : 0; }
        }

        public virtual float triggerRight
        {
            get { return Input.GetKey(keyboard.triggers.right) ? 1 : 0; }
        }

        public virtual bool isDPadLeft
        {
            get { return Input.GetKey(keyboard.dPad.left); }
        }

        public virtual bool isDPadRight
        {
            get { return Input.GetKey(keyboard.dPad.right); }
        }

        public bool isDPadUp
        {
            get { return Input.GetKey(keyboard.dPad.up); }
        }

        public bool isDPadDown
        {
            get { return Input.GetKey(keyboard.dPad.down); }
        }

        /// <summary>
        /// The four stick values are written only in Update, so they read zero before the first
        /// Update and change at most once per call.
        /// </summary>
        public virtual float stickLeftHorizontal
        {
            protected set;
            get;
        }
        public virtual float stickLeftVertical
        {
            protected set;
            get;
        }
        public virtual float stickRightHorizontal
        {
            protected set;
            get;
        }
        public virtual float stickRightVertical
        {
            protected set;
            get;
        }

        public virtual void Update()
        {
            Vector3 v = Input.mousePosition;
            // The screen point is placed at the near clip plane depth so the ray starts in front
            // of the camera; Camera.main has to exist here.
            Ray r = Camera.main.ScreenPointToRay(new Vector3(v.x, v.y, Camera.main.nearClipPlane));
            float dist;
            // Raycast returns false when the ray runs parallel to the plane or points away from
            // it, and the direction from the last hit is then reused.
            if (rayPlane.Raycast(r, out dist))
            {
                mousePosition = r.GetPoint(dist);
                // Example: a customer at (1, 1, 0) and a hit at (4, 5, 0) give (3, 4, 0), which
                // normalizes to (0.6, 0.8, 0).
                mouseDirection = (mousePosition - tmCustomer.position).normalized;
                // Dropping z keeps only the xy part; since the hit lies on z = 0, the result is
                // unit length only when the customer also sits at z = 0, and shorter otherwise.
                mouseDirection = new Vector3(mouseDirection.x,mouseDirection.y);
            }
            // Both sticks receive the same mouse direction, so left and right axes always read
            // alike.
            stickLeftHorizontal = mouseDirection.x;
            stickRightHorizontal = mouseDirection.x;
            stickLeftVertical = mouseDirection.y;
            stickRightVertical = mouseDirection.y;
        }

        /// <summary>
        /// Only b, left, right and the up, left and right d-pad keys are assigned; a, x, y, back,
        /// start, d-pad down and both triggers keep whatever value the Keyboard types start with.
        /// </summary>
        private void DefaultKeyboard()
        {
            keyboard = new Keyboard();
            keyboard.buttons = new Keyboard.Buttons();
            keyboard.dPad = new Keyboard.DPad();
            keyboard.triggers = new Keyboard.Triggers();

            keyboard.buttons.b = KeyCode.Space;
            // Mouse buttons map to the left and right buttons through KeyCode, so Input.GetKey
            // reads them like keys.
            keyboard.buttons.left = KeyCode.Mouse0;
            keyboard.buttons.right = KeyCode.Mouse1;
            keyboard.dPad.up = KeyCode.W;
            keyboard.dPad.left = KeyCode.A;
            keyboard.dPad.right = KeyCode.D;
        }
    }
}
