/*
 * Runs the main menu with two choices, play and exit. Each choice has two sprites, and which one
 * is visible both highlights the choice and stores the current selection. Up and down swap the
 * visibility, and Enter or A reads it back to start level 1 through the game or to exit.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    class LevelMenu : Level
    {
        /// <summary>
        /// The scene is created in the constructor, before Init, so Dispose can clear it even if
        /// Init never ran.
        /// </summary>
        private UInt32 _mScene;
        private Camera _mDefaultCam;

        /// <summary>
        /// The cue is played in Init and stopped in Dispose.
        /// </summary>
        private Cue _mAmbiance_General;

        public Sprite _mSpriteMenu;
        /// <summary>
        /// Index 0 visible means play is selected. Index 1 is the other look.
        /// </summary>
        public Sprite[] _mSpritePlay;
        /// <summary>
        /// Opposite pairing: index 0 visible means exit is selected. Init starts with Play[0] and
        /// Exit[1] shown, so play is preselected.
        /// </summary>
        public Sprite[] _mSpriteExit;

        public LevelMenu(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mContent = _Content;
            _mLevelType = Level_Type.LEVEL_MENU;
        }

        public override void Init()
        {
            // The menu's ambiance comes from the level 3 sound bank held by SoundManager.
            _mAmbiance_General = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_General");
            _mAmbiance_General.Play();
            _mDefaultCam = SceneManager.Singleton.GetNewCamera(_mScene);
            _mDefaultCam.SetViewportParam(0f, 0f, 1f, 1f, 0.5f, 0.5f);
            // The camera is centred on the middle of the 1280×720 back buffer at zoom 1, so
            // sprites placed by their top-left corner use screen pixel positions.
            _mDefaultCam.Position = new Vector2(640, 360);
            _mDefaultCam.Zoom = new Vector2(1, 1);

            _mSpriteMenu = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/MENU_PRINCIPAL", _mContent, _mScene);
            _mSpriteMenu.Origin = Vector2.Zero;
            _mSpriteMenu.Position = Vector2.Zero;
            // The background lies at depth 0.4, behind the buttons at 0.1.
            _mSpriteMenu.Depth = 0.4f;

            _mSpritePlay = new Sprite[2];
            _mSpritePlay[0] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PRINCIPAL_NEWGAME_0", _mContent, _mScene);
            _mSpritePlay[0].Origin = Vector2.Zero;
            _mSpritePlay[0].Position = new Vector2(732, 426);
            _mSpritePlay[0].Depth = 0.1f;
            _mSpritePlay[0].Visible = true;
            _mSpritePlay[1] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PRINCIPAL_NEWGAME_1", _mContent, _mScene);
            _mSpritePlay[1].Origin = Vector2.Zero;
            _mSpritePlay[1].Position = new Vector2(732, 426);
            _mSpritePlay[1].Depth = 0.1f;
            _mSpritePlay[1].Visible = false;

            _mSpriteExit = new Sprite[2];
            _mSpriteExit[0] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PRINCIPAL_EXIT_0", _mContent, _mScene);
            _mSpriteExit[0].Origin = Vector2.Zero;
            _mSpriteExit[0].Position = new Vector2(983, 512);
            _mSpriteExit[0].Depth = 0.1f;
            _mSpriteExit[0].Visible = false;
            _mSpriteExit[1] = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Menu/PRINCIPAL_EXIT_1", _mContent, _mScene);
            _mSpriteExit[1].Origin = Vector2.Zero;
            _mSpriteExit[1].Position = new Vector2(983, 512);
            _mSpriteExit[1].Depth = 0.1f;
            _mSpriteExit[1].Visible = true;
        }

        public override void Reset()
        {

        }

        public override void Dispose()
        {
            _mAmbiance_General.Stop(AudioStopOptions.Immediate);
            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            // Confirm is checked before the moves below, so a move in the same frame doesn't
            // change what is confirmed.
            if (InputManager.Singleton.IsKeyJustPressed(Keys.Enter) || InputManager.Singleton.IsButtonJustPressed(PlayerIndex.One, Buttons.A))
            {
                if (_mSpritePlay[0].Visible)
                {
                    // This disposes the menu's scene from inside its own Update. The lines below
                    // may still run in this frame.
                    _mGame.SetNextLevel();
                }
                else if (_mSpriteExit[0].Visible)
                {
                    _mGame.Exit();
                }
            }

            // Keys act on the frame they are pressed, while the thumbstick acts every frame it is
            // held. This does no harm because setting the same visibility again changes nothing.
            if (InputManager.Singleton.IsKeyJustPressed(Keys.Up) || InputManager.Singleton.IsButtonPressed(PlayerIndex.One, Buttons.LeftThumbstickUp))
            {
                _mSpritePlay[0].Visible = true;
                _mSpritePlay[1].Visible = false;
                _mSpriteExit[0].Visible = false;
                _mSpriteExit[1].Visible = true;
            }

            // Selects exit by showing Play[1] and Exit[0], the mirror of the up case.
            if (InputManager.Singleton.IsKeyJustPressed(Keys.Down) || InputManager.Singleton.IsButtonPressed(PlayerIndex.One, Buttons.LeftThumbstickDown))
            {
                _mSpritePlay[0].Visible = false;
                _mSpritePlay[1].Visible = true;
                _mSpriteExit[0].Visible = true;
                _mSpriteExit[1].Visible = false;
            }
        }

        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {
            // Clears to black again before the scene, so nothing from the previous draw shows
            // behind the menu.
            _GraphicsManager.GraphicsDevice.Clear(Color.Black);
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }
    }
}
