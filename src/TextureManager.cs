using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Zune.HD.Engine
{
    public static class TextureManager
    {
        private static Dictionary<string, Texture2D> texts;

        public static void Initialize()
        {
            texts = new Dictionary<string, Texture2D>();
        }

        /// <summary>
        /// A duplicate name keeps the first texture and only logs a warning.
        /// </summary>
        public static void AddTexture(string name, Texture2D texture)
        {
            if (!texts.ContainsKey(name))
                texts.Add(name, texture);
            else Logger.Write("Warning : Texture already loaded.");
        }

        public static void AddTexture(string name, string assetPath)
        {
            if (!texts.ContainsKey(name))
            {
                // The texture is loaded only for a new name, so a repeated name does not load the
                // asset again.
                texts.Add(name, Engine.ContentManager.Load<Texture2D>(assetPath));
            }
            else
            {
                Logger.Write("Warning : Texture already loaded.");
            }
        }

        public static Texture2D GetTexture(string name)
        {
            // Throws KeyNotFoundException for an unknown name.
            return texts[name];
        }
    }
}
