using System;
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
        private const int Size = 64;

        /// <summary>
        /// Makes a game with a real GraphicsDevice and starts the engine on it.
        /// </summary>
        private static Game StartGame()
        {
            Game game = new Game();
            GraphicsDeviceManager manager = new GraphicsDeviceManager(game);
            ((IGraphicsDeviceManager)manager).CreateDevice();
            game.Content.RootDirectory = "Content";
            Engine.Initialize(game);
            return game;
        }

        /// <summary>
        /// Runs one Engine.Update and Engine.Draw into a render target and returns its pixels.
        /// </summary>
        private static Color[] Frame()
        {
            GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
            using (RenderTarget2D target = new RenderTarget2D(Engine.GraphicsDevice, Size, Size))
            {
                Engine.GraphicsDevice.SetRenderTarget(target);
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
            texture.SetData(Enumerable.Repeat(Color.White, width * height).ToArray());
            return texture;
        }

        [Fact]
        public void StartDrawsTheActiveSceneAndEndDisposes()
        {
            using (Game game = StartGame())
            {
                Assert.NotNull(Engine.DebugFont);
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

                Assert.Equal(Color.Red, pixels[9 * Size + 9]);
                Assert.Equal(Color.Red, pixels[15 * Size + 15]);
                Assert.Equal(Color.Blue, pixels[16 * Size + 16]);
                Assert.Equal(Color.Blue, pixels[7 * Size + 7]);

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
                Assert.True(inBlock > 0);
                Assert.DoesNotContain(pixels.Take(3 * Size), p => p == Color.HotPink);

                Settings.Debug = false;
                Assert.DoesNotContain(Frame(), p => p != Color.Black);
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
                Accelerometer.Acceleration = Vector3.Zero;

                Assert.Equal(new Vector3(1, 2, 3), InputManager.Accelerometer.Acceleration);
                Assert.Equal(0, InputManager.Touch.TotalTouches);
            }
        }
    }
}
