// Stand-in for the handheld's accelerometer, a device this machine lacks. It reports what the
// static Acceleration field holds (zero until a caller sets it).
namespace Microsoft.Xna.Framework.Input
{
    public struct AccelerometerState
    {
        private Vector3 acceleration;

        internal AccelerometerState(Vector3 acceleration)
        {
            this.acceleration = acceleration;
        }

        /// <summary>
        /// Acceleration read when the state was taken.
        /// </summary>
        public Vector3 Acceleration
        {
            get { return acceleration; }
        }
    }

    public static class Accelerometer
    {
        /// <summary>
        /// What the stand-in reports; set it to feed the engine an acceleration.
        /// </summary>
        public static Vector3 Acceleration = Vector3.Zero;

        /// <summary>
        /// Returns the current state of the accelerometer.
        /// </summary>
        public static AccelerometerState GetState()
        {
            return new AccelerometerState(Acceleration);
        }
    }
}
