using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Zune.HD.Engine
{
    public class TouchInput
    {
        /// <summary>
        /// Holds the snapshot from the last Update, so every read within one frame sees the same
        /// touches.
        /// </summary>
        private TouchCollection touch;

        internal TouchInput()
        {
            touch = new TouchCollection();
        }

        /// <summary>
        /// Amount of finger(s) pressed on the screen.
        /// </summary>
        public int TotalTouches
        {
            get { return touch.Count; }
        }

        /// <summary>
        /// Returns touch state of fingers on the screen.
        /// </summary>
        public List<Touch> Touches
        {
            get { return MakeTouches(); }
        }

        public void Update(GameTime time)
        {
            touch = TouchPanel.GetState();
        }

        /// <summary>
        /// Builds a new list on each call, so callers should keep the result rather than read
        /// Touches repeatedly in a loop.
        /// </summary>
        private List<Touch> MakeTouches()
        {
            List<Touch> n = new List<Touch>();
            foreach(TouchLocation tl in touch)
            {
                Touch t = new Touch();
                t.Position = tl.Position;
                t.ID = tl.Id;
                t.Pressure = tl.Pressure;
                // True only in the frame the finger is pressed, not while it moves or is released.
                t.NewTouch = (tl.State == TouchLocationState.Pressed);

                n.Add(t);
            }

            return n;
        }
    }
}
