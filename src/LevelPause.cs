/*
 * Runs the pause screen: a background plus Play and Exit buttons, each a pair of sprites at one
 * spot, where the index-0 sprite being visible marks that button as selected. Init builds the
 * scene with Play selected, Update moves and confirms the selection, Draw renders it, and Dispose
 * removes the sprites and then the scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    class LevelPause : Level
    {
        public Sprite _mSpritePause;


        /// <summary>
        /// Update always switches both pairs together, so each pair has exactly one sprite visible.
        /// </summary>
        public Sprite[] _mSpritePlay;
        public Sprite[] _mSpriteExit;

        uint _mScene;
        Camera _mDefaultCam;

        public LevelPause(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mContent = _Content;
            _mLevelType = Level.Level_Type.LEVEL_PAUSE;
        }

        public override void Init()
        {
            _mDefaultCam = SceneManager.Singleton.GetNewCamera(_mScene);
            _mDefaultCam.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            _mDefaultCam.Position = new Vector2(640, 360);
            _mDefaultCam.Zoom = new Vector2(1, 1);

            _mSpritePause = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/MENU_PAUSE", _mContent, _mScene);
            _mSpritePause.Origin = Vector2.Zero;
            _mSpritePause.Position = Vector2.Zero;
            _mSpritePause.Depth = 0.4f;
            //##########Bouton Play#############//
            _mSpritePlay = new Sprite[2];
            _mSpritePlay[0] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PAUSE_RETURN_0", _mContent, _mScene);
            _mSpritePlay[0].Origin = Vector2.Zero;
            _mSpritePlay[0].Position = new Vector2(22, 648);
            _mSpritePlay[0].Depth = 0.1f;
            // These starting visibilities select Play: Play shows index 0 and Exit shows index 1.
            _mSpritePlay[0].Visible = true;

            _mSpritePlay[1] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PAUSE_RETURN_1", _mContent, _mScene);
            _mSpritePlay[1].Origin = Vector2.Zero;
            _mSpritePlay[1].Position = new Vector2(22, 648);
            _mSpritePlay[1].Depth = 0.1f;
            _mSpritePlay[1].Visible = false;
            //##########Bouton Exit#############//
            _mSpriteExit = new Sprite[2];
            _mSpriteExit[0] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PAUSE_QUIT_0", _mContent, _mScene);
            _mSpriteExit[0].Origin = Vector2.Zero;
            _mSpriteExit[0].Position = new Vector2(1122, 648);
            _mSpriteExit[0].Depth = 0.1f;
            _mSpriteExit[0].Visible = false;

            _mSpriteExit[1] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PAUSE_QUIT_1", _mContent, _mScene);
            _mSpriteExit[1].Origin = Vector2.Zero;
            _mSpriteExit[1].Position = new Vector2(1122, 648);
            _mSpriteExit[1].Depth = 0.1f;
            _mSpriteExit[1].Visible = true;
        }

        public override void Reset() { }
        public override void Dispose()
        {
            Scene scene = SceneManager.Singleton.GetScene(_mScene);

            scene.RemoveCamera(_mDefaultCam);
            _mDefaultCam = null;

            scene.RemoveSprite(_mSpritePause);
            _mSpritePause = null;

            scene.RemoveSprite(_mSpritePlay[0]);
            _mSpritePlay[0] = null;

            scene.RemoveSprite(_mSpritePlay[1]);
            _mSpritePlay[1] = null;

            scene.RemoveSprite(_mSpriteExit[0]);
            _mSpriteExit[0] = null;

            scene.RemoveSprite(_mSpriteExit[1]);
            _mSpriteExit[1] = null;

            SceneManager.Singleton.RemoveScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            // Confirm is checked before Left/Right, so it acts on the selection left by the
            // previous frame even if a direction is pressed in the same frame.
            if (InputManager.Singleton.IsKeyJustPressed(Keys.Enter) ||
                InputManager.Singleton.IsButtonJustPressed(PlayerIndex.One, Buttons.A))
            {
                // Play's index-0 sprite marks Play as selected; otherwise Exit's is checked. Init
                // and both direction handlers always leave one of the two shown.
                if (_mSpritePlay[0].Visible == true)
                {
                    _mGame.DoPause();
                }
                else
                    if(_mSpriteExit[0].Visible == true)
                    {
                        // The Exit branch makes the same DoPause call as the Play branch, then
                        // switches to the main menu.
                        _mGame.DoPause();
                        _mGame.SetLevel(Level.Level_Type.LEVEL_MENU);
                    }
            }

            // The key reacts only on the frame it goes down, but the thumbstick uses
            // IsButtonPressed and reapplies this every frame it is held, which is harmless because
            // the same four values are set.
            if(InputManager.Singleton.IsKeyJustPressed(Keys.Left) ||
                InputManager.Singleton.IsButtonPressed(PlayerIndex.One, Buttons.LeftThumbstickLeft))
            {
                _mSpritePlay[0].Visible = true;
                _mSpritePlay[1].Visible = false;
                _mSpriteExit[0].Visible = false;
                _mSpriteExit[1].Visible = true;
            }

            // Mirror of the Left case: selects Exit by showing its index-0 sprite and Play's
            // index-1 sprite.
            if(InputManager.Singleton.IsKeyJustPressed(Keys.Right) ||
                InputManager.Singleton.IsButtonPressed(PlayerIndex.One, Buttons.LeftThumbstickRight))
            {
                _mSpritePlay[0].Visible = false;
                _mSpritePlay[1].Visible = true;
                _mSpriteExit[0].Visible = true;
                _mSpriteExit[1].Visible = false;
            }
        }

        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {
            _GraphicsManager.GraphicsDevice.Clear(Color.Black);
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }

    }
}
