using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zune.HD.Engine
{
    public class Node
    {
        /// <summary>
        /// Both names are set by Scene.AddNode; they stay empty for a node that is not in a scene.
        /// </summary>
        internal string addedAs = "";
        internal string inScene = "";
        private Texture2D texture;
        private string textureName;
        private Rectangle rectangle;
        private Vector2 pos = Vector2.Zero;
        private float scale = 1;
        private float rot = 0;
        private Vector2 origin = Vector2.Zero;
        private Color drawColor = Color.White;

        /// <summary>
        /// Name of the texture.
        /// Allows you to select another texture.
        /// </summary>
        public string Texture
        {
            get { return textureName; }
            set
            {
                // Throws if the texture was not registered with TextureManager first.
                texture = TextureManager.GetTexture(value);
                textureName = value;
                // The rectangle depends on the texture size, so it must be rebuilt when the
                // texture changes.
                CreateRectangle();
            }
        }

        /// <summary>
        /// Name of the node on the scene.
        /// Allows you to rename the node.
        /// Works only for scenes which is added to scene manager.
        /// </summary>
        public string NameInScene
        {
            get { return addedAs; }
            // The scene dictionary is renamed first; if the new name is already taken, that call
            // throws and addedAs keeps its old value.
            set { SceneManager.Scenes[inScene].RenameNode(addedAs, value);addedAs = value; }
        }

        /// <summary>
        /// Name of the scene.
        /// Does not supported changing of the scene.
        /// </summary>
        public string AddedToScene
        {
            get { return inScene; }
        }

        /// <summary>
        /// Position of the node.
        /// New Position : !null.
        /// </summary>
        public Vector2 Position
        {
            get { return pos; }
            // The draw rectangle stores position and size, so any change to either must rebuild
            // it.
            set { pos = value; CreateRectangle(); }
        }

        /// <summary>
        /// Scale of the node.
        /// Warning : Values below 0 may cause exception during the runtime.
        /// </summary>
        public float Scale
        {
            get { return scale; }
            // Size is texture size times scale, cut to an int. For example, a 64 px texture at
            // scale 1.5 gives 96 px.
            set { scale = value; CreateRectangle(); }
        }

        /// <summary>
        /// Rotation of the texture.
        /// </summary>
        public float Rotation
        {
            get { return rot; }
            set { rot = value; }
        }

        /// <summary>
        /// Origin of the rotation.
        /// (Rotation origin of the texture.)
        /// </summary>
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        /// <summary>
        /// Color of the texture.
        /// (Color of the pixels that supports transparency.)
        /// 
        /// New Color : !null.
        /// </summary>
        public Color DrawColor
        {
            get { return drawColor; }
            set { drawColor = value; }
        }

        /// <summary>
        /// Init and attach a texture.
        /// </summary>
        /// <param name="texture">Name of the texture.</param>
        public Node (string texture)
        {
            Texture = texture;
        }

        /// <summary>
        /// Init and attach a texture with attributes.
        /// </summary>
        /// <param name="texture">Name of the texture.</param>
        /// <param name="position">Start position in scene.</param>
        public Node(string texture, Vector2 position)
        {
            // The position is set first, so the rectangle that the texture builds holds it.
            pos = position;
            Texture = texture;
        }

        /// <summary>
        /// Basic Update() method. Called from Scene.Update(). Running version overrides this.
        /// </summary>
        public virtual void Update()
        {

        }

        /// <summary>
        /// Basic Draw() method. Called from Engine.Draw() from Scene.Draw().
        /// </summary>
        public void Draw()
        {
            // Drawing into a rectangle means the rotation origin is in texture pixels, not screen
            // pixels.
            Engine.SpriteBatch.Draw(texture, rectangle, null, drawColor, rot, origin, SpriteEffects.None, .5f);
        }

        private void CreateRectangle()
        {
            // Positions are cut toward zero, so sub-pixel movement does not show.
            rectangle = new Rectangle((int)pos.X, (int)pos.Y, (int)(texture.Width * scale), (int)(texture.Height * scale));
        }
    }
}
