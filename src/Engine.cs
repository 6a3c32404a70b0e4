using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Zune.HD.Engine
{
    public static class Engine
    {
        private static ContentManager content;
        private static GraphicsDevice device;
        private static SpriteBatch sBatch;
        private static GameTime time;

        private static ResourceContentManager resContent;
        private static Dictionary<string, object> debugText = new Dictionary<string, object>();
        private static SpriteFont debFont;

        internal static Dictionary<string, object> DebugText
        {
            get { return debugText; }
            set { debugText = value; }
        }

        /// <summary>
        /// Gets current DebugFont from Resources.
        /// </summary>
        public static SpriteFont DebugFont
        {
            get { return debFont; }
        }

        internal static ResourceContentManager ResourceContentManager
        {
            get { return resContent; }
        }

        /// <summary>
        /// Gets or sets ContentManager the engine is using.
        /// </summary>
        public static ContentManager ContentManager
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// Gets or sets GraphicsDevice the engine is using.
        /// </summary>
        public static GraphicsDevice GraphicsDevice
        {
            get { return device; }
            set { device = value; }
        }

        /// <summary>
        /// Gets or sets SpriteBatch the engine is using.
        /// </summary>
        public static SpriteBatch SpriteBatch
        {
            get { return sBatch; }
            set { sBatch = value; }
        }

        /// <summary>
        /// Gets GameTime the engine is using.
        /// </summary>
        public static GameTime GameTime
        {
            get { return time; }
        }

        /// <summary>
        /// Setups the engine with main values.
        /// </summary>
        public static void Initialize(Microsoft.Xna.Framework.Game game)
        {
            content = game.Content;
            device = game.GraphicsDevice;
            // TextureManager and SceneManager are set up before any scene or node can use them.
            sBatch = new SpriteBatch(device);
            resContent = new ResourceContentManager(game.Services, EngineResources.ResourceManager);
            TextureManager.Initialize();
            SceneManager.Initialize();
            InputManager.Initialize();

            // Loads the font from embedded resources, not from the game's content folder.
            debFont = resContent.Load<SpriteFont>("DebugFontZune");
        }

        /// <summary>
        /// Disposes all classes which is needed to be disposed.
        /// </summary>
        public static void End()
        {
            // Disposes the content manager, which also unloads every texture held by
            // TextureManager.
            content.Dispose();
            resContent.Dispose();
            device.Dispose();
            sBatch.Dispose();
        }

        /// <summary>
        /// Main draw method. Called from XNA.
        /// </summary>
        /// <param name="time">Basic GameTime.</param>
        public static void Draw(GameTime time)
        {
            // GameTime is captured here for other parts to read, since Update does not store its
            // own argument.
            Engine.time = time;

            device.Clear(Settings.ClearColor);

            // The scene and the debug overlay use separate Begin/End pairs, so the overlay is
            // always drawn over the sprites.
            SpriteBatch.Begin();

            SceneManager.ActiveScene.Draw();

            SpriteBatch.End();

            SpriteBatch.Begin();

            if (Settings.Debug)
            {
                DrawDebugInfo();
                InputManager.DrawDebug();
            }

            SpriteBatch.End();
        }

        private static void DrawDebugInfo()
        {
            StringBuilder debInfo = new StringBuilder();
            foreach(KeyValuePair<string, object> str in DebugText)
            {
                // Throws if any stored value is null.
                debInfo.AppendLine(str.Key + " : " + str.Value.ToString());
            }

            SpriteBatch.DrawString(DebugFont, debInfo.ToString(), Settings.DebugTextOffset, Settings.DebugTextColor);
        }

        /// <summary>
        /// Main update() method. Called from XNA.
        /// </summary>
        /// <param name="time">Basic GameTime.</param>
        public static void Update(GameTime time)
        {
            // Input is read before the scene updates, so nodes see this frame's touches.
            InputManager.Update();
            SceneManager.ActiveScene.Update();
        }
    }
}
