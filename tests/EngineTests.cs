/*
 * Tests drive the static engine on real graphics devices. Each test builds a game with StartGame
 * and adds textures, scenes and nodes. It then renders frames with Frame into a 64 by 64 render
 * target and checks chosen pixels, or captures the engine's Trace output with Logged. The managers
 * and Settings are static, so a value one test sets stays set for the next test unless that test
 * sets it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Every test makes its own Game and GraphicsDevice on its own thread, and the engine is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zune.HD.Engine.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// Edge of the square render target in pixels; the pixel at column x and row y is at index
        /// y * Size + x in the array Frame returns.
        /// </summary>
        private const int Size = 64;

        /// <summary>
        /// A node that counts the calls of its Update override.
        /// </summary>
        private class CountingNode : Node
        {
            public int Updates;

            public CountingNode(string texture)
                : base(texture)
            {
            }

            public override void Update()
            {
                Updates++;
            }
        }

        /// <summary>
        /// Makes a game with a real GraphicsDevice and starts the engine on it.
        /// </summary>
        private static Game StartGame()
        {
            Game game = new Game();
            // Game.Run is never called in these tests, so the device is created by hand through
            // IGraphicsDeviceManager before the engine is started on it.
            GraphicsDeviceManager manager = new GraphicsDeviceManager(game);
            ((IGraphicsDeviceManager)manager).CreateDevice();
            // Content loads such as "Blank" resolve under this directory, so it is set before the
            // engine starts and before any test loads a texture.
            game.Content.RootDirectory = "Content";
            Engine.Initialize(game);
            return game;
        }

        /// <summary>
        /// Runs one Engine.Update and Engine.Draw into a render target and returns its pixels.
        /// </summary>
        private static Color[] Frame()
        {
            // A frame of zero total time and one sixtieth of a second elapsed.
            GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
            using (RenderTarget2D target = new RenderTarget2D(Engine.GraphicsDevice, Size, Size))
            {
                Engine.GraphicsDevice.SetRenderTarget(target);
                // Update runs before Draw, so a node's Update override has run once by the time
                // the frame is drawn, as the counting test checks.
                Engine.Update(time);
                Engine.Draw(time);
                Engine.GraphicsDevice.SetRenderTarget(null);
                Color[] pixels = new Color[Size * Size];
                target.GetData(pixels);
                return pixels;
            }
        }

        private static Texture2D White(int width, int height)
        {
            Texture2D texture = new Texture2D(Engine.GraphicsDevice, width, height);
            // An all-white texture lets a test expect a node's pixels to equal its DrawColor, as
            // the red checks do.
            texture.SetData(Enumerable.Repeat(Color.White, width * height).ToArray());
            return texture;
        }

        /// <summary>
        /// Returns what the action writes to the debug output.
        /// </summary>
        private static string Logged(Action action)
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            // The listener stays attached only while the action runs; the finally block removes it
            // even if the action throws, so later output is not captured.
            Trace.Listeners.Add(listener);
            try
            {
                action();
                // The listener is flushed so that all buffered text is in the writer before it is
                // read.
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            return log.ToString();
        }

        [Fact]
        public void StartDrawsTheActiveSceneAndEndDisposes()
        {
            using (Game game = StartGame())
            {
                Assert.NotNull(Engine.DebugFont);
                // The overlay is turned off so its text cannot color the pixels checked below.
                Settings.Debug = false;
                Settings.ClearColor = Color.Blue;
                TextureManager.AddTexture("white", White(4, 4));
                Scene scene = new Scene();
                SceneManager.AddScene("main", scene);
                Node node = new Node("white");
                node.Position = new Vector2(8, 8);
                node.Scale = 2;
                node.DrawColor = Color.Red;
                scene.AddNode("n", node);

                Color[] pixels = Frame();

                // The 4 by 4 texture at (8, 8) with scale 2 covers columns and rows 8 to 15, so
                // (9, 9) and (15, 15) are red while (16, 16) and (7, 7) are the blue clear color.
                Assert.Equal(Color.Red, pixels[9 * Size + 9]);
                Assert.Equal(Color.Red, pixels[15 * Size + 15]);
                Assert.Equal(Color.Blue, pixels[16 * Size + 16]);
                Assert.Equal(Color.Blue, pixels[7 * Size + 7]);

                // The device is kept in a local before End so its disposal can be checked
                // afterwards.
                GraphicsDevice device = Engine.GraphicsDevice;
                Engine.End();
                Assert.True(device.IsDisposed);
            }
        }

        [Fact]
        public void DebugOverlayShowsOnlyWhenOn()
        {
            using (Game game = StartGame())
            {
                Settings.ClearColor = Color.Black;
                Settings.DebugTextColor = Color.HotPink;
                Settings.DebugTextOffset = new Vector2(3, 3);

                Settings.Debug = true;
                Frame();
                Color[] pixels = Frame();
                // The two lines, "Total Touches" and "Accelerometer", stand in the rows below the offset.
                int inBlock = Enumerable.Range(0, Size * Size)
                    .Count(i => i / Size >= 3 && i / Size < 40 && pixels[i] == Color.HotPink);
                // With Debug on, some pixels in rows 3 to 39 must have the overlay text color.
                Assert.True(inBlock > 0);
                // The first three rows lie above the vertical offset of 3, so none of them may
                // have the text color.
                Assert.DoesNotContain(pixels.Take(3 * Size), p => p == Color.HotPink);

                Settings.Debug = false;
                // With the overlay off, every pixel must be the clear color.
                Assert.DoesNotContain(Frame(), p => p != Color.Black);
                // Debug is left on, and that static value carries into any later test that does
                // not set it.
                Settings.Debug = true;
            }
        }

        [Fact]
        public void InputReadsTheDevicesOnUpdate()
        {
            using (Game game = StartGame())
            {
                Accelerometer.Acceleration = new Vector3(1, 2, 3);
                Engine.Update(new GameTime());
                // The value is reset right after Update, so the check below only passes if the
                // reading was taken during Engine.Update.
                Accelerometer.Acceleration = Vector3.Zero;

                Assert.Equal(new Vector3(1, 2, 3), InputManager.Accelerometer.Acceleration);
                Assert.Equal(0, InputManager.Touch.TotalTouches);
            }
        }

        [Fact]
        public void TexturesComeFromContentOrTheGameAndKeepTheFirstOfAName()
        {
            using (Game game = StartGame())
            {
                Texture2D made = White(2, 2);
                TextureManager.AddTexture("blank", "Blank");
                TextureManager.AddTexture("made", made);
                // The content texture "Blank" is 16 pixels wide, while "made" is the very instance
                // passed in.
                Assert.Equal(16, TextureManager.GetTexture("blank").Width);
                Assert.Same(made, TextureManager.GetTexture("made"));

                string log = Logged(() =>
                {
                    TextureManager.AddTexture("made", White(1, 1));
                    TextureManager.AddTexture("made", "Blank");
                });
                // Splitting on the warning and subtracting one counts its occurrences: one warning
                // from each AddTexture overload for the taken name.
                Assert.Equal(2, log.Split("Warning : Texture already loaded.").Length - 1);
                // Neither repeated add replaces the first texture of that name.
                Assert.Same(made, TextureManager.GetTexture("made"));
                // An unknown name throws rather than returning null.
                Assert.Throws<KeyNotFoundException>(() => TextureManager.GetTexture("none"));
            }
        }

        [Fact]
        public void FirstSceneIsActiveUntilAnotherIsSet()
        {
            using (Game game = StartGame())
            {
                Settings.ClearColor = Color.Black;
                TextureManager.AddTexture("white", White(4, 4));
                Scene first = new Scene();
                Scene second = new Scene();
                // A scene added without a name is named "1", as checked below.
                SceneManager.AddScene(first);
                SceneManager.AddScene("second", second);
                second.AddNode("n", new Node("white"));

                Assert.Equal("1", SceneManager.Active);
                Assert.Same(first, SceneManager.ActiveScene);
                Assert.Same(second, SceneManager.Scenes["second"]);
                // The first scene has no nodes, so the top-left pixel is the black clear color;
                // after switching, the second scene's node, made without a position, covers it in
                // white.
                Assert.Equal(Color.Black, Frame()[0]);

                SceneManager.SetActiveScene("second");
                Assert.Equal(Color.White, Frame()[0]);
            }
        }

        [Fact]
        public void NodesAreNamedRenamedDrawnAndUpdatedInTheirScene()
        {
            using (Game game = StartGame())
            {
                TextureManager.AddTexture("white", White(4, 4));
                Scene scene = new Scene();
                SceneManager.AddScene("main", scene);
                Node placed = new Node("white", new Vector2(20, 20));
                placed.DrawColor = Color.Red;
                CountingNode counting = new CountingNode("white");
                scene.AddNode("a", placed);
                scene.AddNode("a", new Node("white"));
                scene.AddNode("a", counting);
                // A repeated name gets a numeric suffix: the second "a" becomes "a0" and the third
                // "a1".
                Assert.Equal(new[] { "a", "a0", "a1" }, scene.Nodes.Keys);
                // LastAddedNode is the most recently added node even when its name was changed on
                // adding.
                Assert.Same(counting, scene.LastAddedNode);

                placed.NameInScene = "b";
                // Renaming to its own name is no clash.
                placed.NameInScene = "b";
                Assert.Same(placed, scene.Nodes["b"]);
                // Renaming to a name held by another node throws and leaves both the name and the
                // scene entry unchanged.
                Assert.Throws<ArgumentException>(() => placed.NameInScene = "a0");
                Assert.Equal("b", placed.NameInScene);
                Assert.Same(placed, scene.Nodes["b"]);

                Color[] pixels = Frame();
                // The node placed at (20, 20) covers pixel (21, 21) in red.
                Assert.Equal(Color.Red, pixels[21 * Size + 21]);
                // One Frame runs exactly one update of each node.
                Assert.Equal(1, counting.Updates);

                scene.Clear();
                Assert.Empty(scene.Nodes);
            }
        }

        [Fact]
        public void SavedSceneLoadsBackItsNodesAndDetails()
        {
            using (Game game = StartGame())
            {
                TextureManager.AddTexture("white", White(4, 4));
                TextureManager.AddTexture("blank", "Blank");
                Scene saved = new Scene();
                saved.Name = "Level";
                saved.Date = "2026-12-13";
                saved.CreatorsName = "Tester";
                // The x of 1.7 comes back as 1 after loading, while a scale of 1.5 is kept, and
                // the nodes return in the order they were added.
                Node scaled = new Node("white", new Vector2(1.7f, 2));
                scaled.Scale = 1.5f;
                saved.AddNode("scaled", scaled);
                saved.AddNode("plain", new Node("blank", new Vector2(30, 40)));
                string path = Path.GetTempFileName();
                saved.SaveToFile(path);

                Scene loaded = new Scene();
                loaded.LoadFromFile(path);
                // The temporary file is deleted once it has been loaded.
                File.Delete(path);

                Assert.Equal(new[] { "scaled", "plain" }, loaded.Nodes.Keys);
                Assert.Equal(new[] { "white", "blank" }, loaded.Nodes.Values.Select(n => n.Texture));
                Assert.Equal(new[] { 1.5f, 1f }, loaded.Nodes.Values.Select(n => n.Scale));
                Assert.Equal(new[] { new Vector2(1, 2), new Vector2(30, 40) }, loaded.Nodes.Values.Select(n => n.Position));
                Assert.Equal("Level", loaded.Name);
                Assert.Equal("2026-12-13", loaded.Date);
                Assert.Equal("Tester", loaded.CreatorsName);
            }
        }

        [Fact]
        public void LoggerWritesTheMessageWholeAfterTheDate()
        {
            string log = Logged(() => Logger.Write("at {X:1 Y:2}"));
            // The message, braces and colons included, must appear unchanged after a bracketed
            // prefix and " : ", followed by one line ending.
            Assert.Matches(@"^\[.+\] : at \{X:1 Y:2\}\r?\n$", log);
        }
    }
}
