/*
 * Caches textures by name so nodes can fetch them with GetTexture. Initialize must run before any
 * other call, because it creates the dictionary.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Zune.HD.Engine
{
    public static class TextureManager
    {
        private static Dictionary<string, Texture2D> textures;

        public static void Initialize()
        {
            textures = new Dictionary<string, Texture2D>();
        }

        public static void AddTexture(string name, Texture2D texture)
        {
            // A duplicate name keeps the first texture and only logs a warning.
            if (!textures.ContainsKey(name))
                textures.Add(name, texture);
            else Logger.Write("Warning : Texture already loaded.");
        }

        public static void AddTexture(string name, string assetPath)
        {
            if (!textures.ContainsKey(name))
            {
                // The asset is loaded only for a new name, so a repeated name causes no load.
                textures.Add(name, Engine.ContentManager.Load<Texture2D>(assetPath));
            }
            else
            {
                Logger.Write("Warning : Texture already loaded.");
            }
        }

        public static Texture2D GetTexture(string name)
        {
            // Throws KeyNotFoundException for a name never added.
            return textures[name];
        }
    }
}
