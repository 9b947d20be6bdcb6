/*
 * Shows a splash image and asks the game for the next level after a wait, or when Enter, Space or
 * pad A is pressed. The constructor reserves a scene id, Init adds a camera and the image, Update
 * counts frame time and checks the exit conditions, and Draw clears to black before rendering the
 * scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    class LevelLogo : Level
    {
        public Sprite _mSpriteLogo;

        uint _mScene;
        Camera _mDefaultCam;

        float _mLastTime;

        public LevelLogo(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mContent = _Content;
            _mLevelType = Level.Level_Type.LEVEL_LOGO;
        }

        public override void Init()
        {
            _mDefaultCam = SceneManager.Singleton.GetNewCamera(_mScene);
            _mDefaultCam.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            _mDefaultCam.Position = new Vector2(640, 360);
            _mDefaultCam.Zoom = new Vector2(1, 1);

            _mSpriteLogo = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/ECRAN_PRINENEX", _mContent, _mScene);
            _mSpriteLogo.Origin = Vector2.Zero;
            _mSpriteLogo.Position = Vector2.Zero;
            _mSpriteLogo.Depth = 0.4f;
        }

        public override void Reset() { }
        public override void Dispose()
        {
            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            _mLastTime += _Dt;
            // The wait limit is 800 times the current frame's delta. At a steady 1/60 s it is
            // about 13.3 s and is passed on the 801st frame; frames of another length change the
            // wait.
            if (_mLastTime > 800f * _Dt ||
                InputManager.Singleton.IsKeyJustPressed(Keys.Enter) ||
                InputManager.Singleton.IsKeyJustPressed(Keys.Space) ||
                InputManager.Singleton.IsButtonJustPressed(PlayerIndex.One, Buttons.A))
            {
                _mGame.SetNextLevel();
            }
        }

        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {
            _GraphicsManager.GraphicsDevice.Clear(Color.Black);
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }

    }
}
