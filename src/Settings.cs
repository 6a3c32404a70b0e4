/*
 * Engine-wide values read while drawing: the clear color, the debug text and touch marker colors,
 * the debug text offset, and whether debug output is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zune.HD.Engine
{
    public static class Settings
    {
        public static Color ClearColor = Color.Black;
        public static Color DebugTextColor = Color.HotPink;
        public static Color TouchDebugColor = Color.HotPink;
        public static Vector2 DebugTextOffset = new Vector2(3, 3);

        public static bool Debug = true;
    }
}
