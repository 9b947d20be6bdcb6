/*
 * Shows the credits image after level 3 and asks the game for the next stage, the menu, when
 * Enter, Space or pad A is pressed. The constructor reserves a scene id, Init adds a camera and
 * the image, and Draw clears to black before rendering the scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    class LevelCredit : Level
    {
        public Sprite _mSpriteCredit;

        uint _mScene;
        Camera _mDefaultCam;

        public LevelCredit(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mContent = _Content;
            _mLevelType = Level.Level_Type.LEVEL_CREDIT;
        }

        public override void Init()
        {
            _mDefaultCam = SceneManager.Singleton.GetNewCamera(_mScene);
            _mDefaultCam.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            _mDefaultCam.Position = new Vector2(640, 360);
            _mDefaultCam.Zoom = new Vector2(1, 1);

            _mSpriteCredit = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/CREDITS", _mContent, _mScene);
            _mSpriteCredit.Origin = Vector2.Zero;
            _mSpriteCredit.Position = Vector2.Zero;
            _mSpriteCredit.Depth = 0.4f;
        }

        public override void Reset() { }
        public override void Dispose()
        {
            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            if (InputManager.Singleton.IsKeyJustPressed(Keys.Enter) ||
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
