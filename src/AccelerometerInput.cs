/*
 * Wraps polled accelerometer data: the constructor and Update each store a fresh
 * Accelerometer.GetState snapshot, and Acceleration reads the last one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Zune.HD.Engine
{
    public class AccelerometerInput
    {
        internal AccelerometerState AccelerometerState
        {
            get { return state; }
        }

        public Vector3 Acceleration
        {
            get { return state.Acceleration; }
        }

        public AccelerometerInput()
        {
            state = Accelerometer.GetState();
        }

        /// <summary>
        /// The time argument is unused; each call replaces the snapshot.
        /// </summary>
        public void Update(GameTime time)
        {
            state = Accelerometer.GetState();
        }

        private AccelerometerState state;
    }
}
