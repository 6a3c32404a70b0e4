// Stand-in for the handheld's touch screen, a device this machine lacks. The left mouse button
// is one finger: Pressed on the first poll, Moved while held, Released once after it is let go.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public enum TouchLocationState
    {
        Invalid,
        Released,
        Pressed,
        Moved
    }

    public struct TouchLocation
    {
        private int id;
        private Vector2 position;
        private float pressure;
        private TouchLocationState state;

        internal TouchLocation(int id, Vector2 position, float pressure, TouchLocationState state)
        {
            this.id = id;
            this.position = position;
            this.pressure = pressure;
            this.state = state;
        }

        /// <summary>
        /// Same for the whole press of one finger.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Position on the screen in pixels.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Pressure of the finger, 0 to 1.
        /// </summary>
        public float Pressure
        {
            get { return pressure; }
        }

        /// <summary>
        /// Whether the finger was pressed, moved or released.
        /// </summary>
        public TouchLocationState State
        {
            get { return state; }
        }
    }

    public class TouchCollection : IEnumerable<TouchLocation>
    {
        private List<TouchLocation> locations = new List<TouchLocation>();

        /// <summary>
        /// Amount of touches in the collection.
        /// </summary>
        public int Count
        {
            get { return locations.Count; }
        }

        internal void Add(TouchLocation location)
        {
            locations.Add(location);
        }

        public IEnumerator<TouchLocation> GetEnumerator()
        {
            return locations.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class TouchPanel
    {
        private static bool down;
        private static int lastId;

        /// <summary>
        /// Polls the mouse and returns the touches it stands for.
        /// </summary>
        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            Vector2 position = new Vector2(mouse.X, mouse.Y);
            TouchCollection touches = new TouchCollection();

            if (mouse.LeftButton == ButtonState.Pressed)
            {
                TouchLocationState state = TouchLocationState.Moved;
                if (!down)
                {
                    // A new press is a new finger with its own ID.
                    down = true;
                    lastId++;
                    state = TouchLocationState.Pressed;
                }
                touches.Add(new TouchLocation(lastId, position, 1f, state));
            }
            else if (down)
            {
                // The finger is reported once as Released after the button is let go.
                down = false;
                touches.Add(new TouchLocation(lastId, position, 0f, TouchLocationState.Released));
            }

            return touches;
        }
    }
}
