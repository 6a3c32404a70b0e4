using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zune.HD.Engine
{
    public static class InputManager
    {
        private static AccelerometerInput accel;
        private static TouchInput touch;

        /// <summary>
        /// Gets state of the accelerometer.
        /// 
        /// Supported Platforms:
        ///     *Xbox 360
        ///     *Windows Phone
        /// </summary>
        public static AccelerometerInput Accelerometer
        {
            get { return accel; }
        }

        /// <summary>
        /// Gets state of supported touches.
        /// 
        /// Supported Platforms:
        ///     *Windows Phone
        /// </summary>
        public static TouchInput Touch
        {
            get { return touch; }
        }

        /// <summary>
        /// Setups all input managers.
        /// </summary>
        public static void Initialize()
        {
            // Must run before Update or DrawDebug, which use these fields without a null check.
            touch = new TouchInput();
            accel = new AccelerometerInput();
        }

        /// <summary>
        /// Updates supported input managers.
        /// </summary>
        public static void Update()
        {
            // Engine.GameTime is set only in Engine.Draw, so on the first Update it may still be
            // null.
            touch.Update(Engine.GameTime);
            accel.Update(Engine.GameTime);
        }

        /// <summary>
        /// Draws informations about states of input.
        /// Called from Engine.
        /// </summary>
        public static void DrawDebug()
        {
            // Numbering starts at 1, so each marker shows its finger's order in the current list,
            // not its touch ID.
            int tcount = 1;
            foreach(Touch t in touch.Touches)
            {
                string f = tcount.ToString();
                SpriteBatch sb = Engine.SpriteBatch;
                SpriteFont font = Engine.DebugFont;

                // Half the text size, so the label is centred on the finger.
                Vector2 tpos = font.MeasureString(f) / 2;

                sb.DrawString(font, f, t.Position - tpos, Settings.TouchDebugColor);
                tcount++;
            }

            // These keys are overwritten each frame, so they do not pile up. Because they are
            // written after DrawDebugInfo runs, the values on screen are one frame old.
            Engine.DebugText["Total Touches"] = touch.TotalTouches;

            var acc = accel.Acceleration;
            Engine.DebugText["Accelerometer"] = (acc.X + ":" + acc.Y + ":" + acc.Z);
        }
    }
}
