/*
 * Per-finger touch data, filled from a TouchLocation by TouchInput.
 */
using Microsoft.Xna.Framework;

namespace Zune.HD.Engine
{
    public struct Touch
    {
        public Vector2 Position;
        
        public int ID;
        public float Pressure;
        public bool NewTouch;
    }
}
