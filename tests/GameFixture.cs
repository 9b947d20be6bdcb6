/*
 * The one game of the test run. MonoGame's GL context lives on the thread that made the game, so
 * every test runs its body on that thread through GameFixture.Run. Helpers press keys through
 * MonoGame's own keyboard list, step the game with a fixed frame time, read private state and
 * serve textures made in the tests by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Wave_me.Tests
{
    public class TestGame : WaveMeGame
    {
        public void Step(float _Ms)
        {
            Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(_Ms)));
        }

        // Draws a frame into a render target and returns its pixels.
        public Color[] Render()
        {
            return Harness.Capture(GraphicsDevice, () => Draw(new GameTime()));
        }
    }

    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> _mWork = new BlockingCollection<Action>();
        readonly Thread _mThread;
        public TestGame Game;

        public GameFixture()
        {
            _mThread = new Thread(() => { foreach (Action work in _mWork.GetConsumingEnumerable()) work(); });
            _mThread.Start();
            Run(() => { Game = new TestGame(); Game.RunOneFrame(); });
        }

        public void Run(Action _Body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                _mWork.Add(() => { try { _Body(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            _mWork.CompleteAdding();
            _mThread.Join();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    // A content manager on the game's Resources that serves the textures a test made by name.
    public class TestContent : ContentManager
    {
        public Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();

        public TestContent(Game _Game) : base(_Game.Services, "Resources") { }

        public override T Load<T>(string _Name)
        {
            Texture2D texture;
            if (Textures.TryGetValue(_Name, out texture))
            {
                return (T)(object)texture;
            }
            return base.Load<T>(_Name);
        }
    }

    public static class Harness
    {
        static List<Keys> PressedKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public static void Press(Keys _Key)
        {
            PressedKeys.Add(_Key);
            InputManager.Singleton.Update();
        }

        public static void Release(Keys _Key)
        {
            PressedKeys.Remove(_Key);
            InputManager.Singleton.Update();
        }

        // One frame with the key down, one with it up, as a player taps it.
        public static void Tap(TestGame _Game, Keys _Key)
        {
            PressedKeys.Add(_Key);
            _Game.Step(16);
            PressedKeys.Remove(_Key);
            _Game.Step(16);
        }

        public static T Field<T>(object _Object, string _Name)
        {
            return (T)FindField(_Object.GetType(), _Name).GetValue(_Object);
        }

        public static void SetField(object _Object, string _Name, object _Value)
        {
            FindField(_Object.GetType(), _Name).SetValue(_Object, _Value);
        }

        static FieldInfo FindField(Type _Type, string _Name)
        {
            for (Type t = _Type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(_Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(_Type.Name, _Name);
        }

        public static Level Current(TestGame _Game)
        {
            return Field<Level>(_Game, "_mCurrentLevel");
        }

        public static bool Loading(TestGame _Game)
        {
            return Field<bool>(_Game, "_mLoading");
        }

        public static void FinishLoading(TestGame _Game)
        {
            for (int frame = 0; frame < 200 && Loading(_Game); ++frame)
            {
                _Game.Step(50);
            }
            Assert.False(Loading(_Game), "the loading screen never ended");
        }

        // Back to the menu the way the pause screen's Quit goes there.
        public static void ToMenu(TestGame _Game)
        {
            FinishLoading(_Game);
            SetField(_Game, "_mPaused", false);
            if (Current(_Game)._mLevelType != Level.Level_Type.LEVEL_MENU)
            {
                _Game.SetLevel(Level.Level_Type.LEVEL_MENU);
            }
        }

        // Follows the game's own chain of stages until the one asked for runs.
        public static void GoTo(TestGame _Game, Level.Level_Type _Type)
        {
            FinishLoading(_Game);
            Harness.SetField(_Game, "_mPaused", false);
            while (Current(_Game)._mLevelType != _Type)
            {
                _Game.SetNextLevel();
                FinishLoading(_Game);
            }
        }

        public static Texture2D MakeTexture(GraphicsDevice _Device, int _Width, int _Height, Color _Color)
        {
            Texture2D texture = new Texture2D(_Device, _Width, _Height);
            Color[] data = new Color[_Width * _Height];
            Array.Fill(data, _Color);
            texture.SetData(data);
            return texture;
        }

        // A content manager that serves a white 32×32 texture named "block".
        public static TestContent Blocks(TestGame _Game)
        {
            TestContent content = new TestContent(_Game);
            content.Textures["block"] = MakeTexture(_Game.GraphicsDevice, 32, 32, Color.White);
            return content;
        }

        public static Color[] Capture(GraphicsDevice _Device, Action _Draw)
        {
            using (RenderTarget2D target = new RenderTarget2D(_Device, WaveMeGame.BackBufferWidth, WaveMeGame.BackBufferHeight))
            {
                _Device.SetRenderTarget(target);
                _Device.Clear(Color.Black);
                _Draw();
                _Device.SetRenderTarget(null);
                Color[] pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        public static Color Pixel(Color[] _Pixels, int _X, int _Y)
        {
            return _Pixels[_X + _Y * WaveMeGame.BackBufferWidth];
        }
    }
}
