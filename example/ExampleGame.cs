/*
 * Sets up a 272 by 480 window, starts the engine when content loads, and builds one scene of four
 * nodes that all draw the "blank" texture in different colors, scales, origins and rotations. Each
 * Update, Draw and exit of the game is passed on to the engine. Only the SpinningNode changes
 * after loading: its Update override adds to its rotation on every engine update.
 */
using Microsoft.Xna.Framework;
using Zune.HD.Engine;

namespace Zune.HD.Engine.Example
{
    /// <summary>
    /// A node that turns a little about its origin each frame.
    /// </summary>
    public class SpinningNode : Node
    {
        public SpinningNode(string texture)
            : base(texture)
        {
        }

        public override void Update()
        {
            // The rotation grows by 0.03 on each call and is never wrapped, so at 60 updates a
            // second it gains 1.8 in a second and keeps climbing for as long as the node is
            // updated.
            Rotation += 0.03f;
        }
    }

    /// <summary>
    /// A short game that starts the engine and shows a scene of a few nodes.
    /// </summary>
    public class ExampleGame : Game
    {
        private GraphicsDeviceManager graphics;

        public ExampleGame()
        {
            // The handheld's screen.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 272;
            graphics.PreferredBackBufferHeight = 480;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            // The engine is started before any texture or scene is added, in the same order the
            // tests use.
            Engine.Initialize(this);
            TextureManager.AddTexture("blank", "Blank");

            Scene scene = new Scene();
            // The first scene added becomes the active one, as the tests check, so no
            // SetActiveScene call is needed here.
            SceneManager.AddScene("main", scene);

            Node small = new Node("blank", new Vector2(30, 100));
            small.DrawColor = Color.Red;
            scene.AddNode("small", small);

            Node big = new Node("blank", new Vector2(80, 100));
            big.Scale = 4;
            big.DrawColor = Color.CornflowerBlue;
            scene.AddNode("big", big);

            Node turned = new Node("blank", new Vector2(60, 300));
            turned.Scale = 3;
            // The blank texture is 16 pixels wide, as a test checks, so an origin of (8, 8) is its
            // middle and the node turns about its center.
            turned.Origin = new Vector2(8, 8);
            turned.Rotation = 0.5f;
            turned.DrawColor = Color.Yellow;
            scene.AddNode("turned", turned);

            SpinningNode spinner = new SpinningNode("blank");
            spinner.Position = new Vector2(180, 300);
            spinner.Scale = 5;
            spinner.Origin = new Vector2(8, 8);
            spinner.DrawColor = Color.LimeGreen;
            scene.AddNode("spinner", spinner);
        }

        protected override void Update(GameTime gameTime)
        {
            Engine.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            Engine.Draw(gameTime);
            base.Draw(gameTime);
        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            // Engine.End disposes the graphics device, as a test checks, so it belongs here at
            // exit.
            Engine.End();
            base.OnExiting(sender, args);
        }

        public static void Main()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.Run();
            }
        }
    }
}
