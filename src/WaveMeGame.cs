/*
 * Hosts the game loop. It sets up a full-screen 1280×720 back buffer, starts on the logo level,
 * and each frame sends input, update and draw to one of three things: the pause screen, a loading
 * screen or the current level. Stages advance in a fixed chain through SetNextLevel. That method
 * disposes the old level and unloads shared content. When the new level has a loading screen, it
 * also delays the new level's Init until that screen's first fade has finished. The fade, scene,
 * sound and input singletons are updated every frame, whatever state the game is in.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    /// <summary>
    /// Main class of the game
    /// </summary>
    public class WaveMeGame : Microsoft.Xna.Framework.Game
    {
        public const UInt32 FlowCollisionsIdOffset = 1;
        /// <summary>
        /// The back-buffer size is also passed to FadeManager in the constructor to size its
        /// overlay.
        /// </summary>
        public const int BackBufferWidth = 1280;
        public const int BackBufferHeight = 720;
        public const float Scale = 2f;

        private GraphicsDeviceManager _mGraphics;
        private SpriteBatch _mSpriteBatch;
        /// <summary>
        /// A second content manager on the same root as Content. Every level, the pause screen and
        /// the fade load through it, so SetNextLevel can drop all their assets with one Unload.
        /// </summary>
        private ContentManager _mContent;

        private float _mFPS;
        /// <summary>
        /// Seconds since the last FPS snapshot. It is reset to 0 once it passes 1, and _mFPS
        /// then holds the frames counted in that second.
        /// </summary>
        public float _mElapseTime = 0;
        private Int32 _mFrameCounter;

        private Boolean _mPaused = false;
        private LevelPause _mLevelPause;
        private Level _mCurrentLevel;
        /// <summary>
        /// Together with _mLoading, this marks a stage change in progress. Both are set by
        /// SetNextLevel and cleared once the loading screen reports IsLoadingEnded.
        /// </summary>
        private LoadingLevel _mCurrentLoadingLevel = null;
        private Boolean _mNeedNextLevel = false;
        private Boolean _mLoading = false;

        public WaveMeGame()
            : base()
        {

            _mGraphics = new GraphicsDeviceManager(this);
            _mGraphics.PreferredBackBufferWidth = BackBufferWidth;
            _mGraphics.PreferredBackBufferHeight = BackBufferHeight;
            _mGraphics.IsFullScreen = true;

            Content.RootDirectory = "Resources";

            FadeManager.Singleton.Init(new Vector2(BackBufferWidth, BackBufferHeight));
        }
        #region Initialization
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            SoundManager.Singleton.Init();

            base.Initialize();
        }
        #endregion
        #region Loading
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            _mSpriteBatch = new SpriteBatch(GraphicsDevice);
            _mContent = new ContentManager(this.Services, "Resources");

            _mLevelPause = new LevelPause(this, _mContent);
            _mLevelPause.Init();

            _mCurrentLevel = new LevelLogo(this, _mContent);
            _mCurrentLevel.Init();

            FadeManager.Singleton.LoadContent(_mContent);
        }
        #endregion
        #region Update and Draw
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // The FPS count uses the same elapsed game time that drives the levels through dt below.
            _mElapseTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            ++_mFrameCounter;
            // dt is in milliseconds. Levels, the pause screen and the managers all take it in this
            // unit.
            var dt = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_mElapseTime > 1)
            {
                // save what we've counted
                _mFPS = _mFrameCounter;
                // restart count
                _mFrameCounter = 0;
                // restart frame counter (time for logic)
                _mElapseTime = 0;
            }

            base.Update(gameTime);

            InputManager.Singleton.Update();

            // A queued stage change runs after input is sampled but before anything updates, so
            // the new stage and its loading screen already update in this frame.
            if (_mNeedNextLevel)
            {
                SetNextLevel();
            }

            if (InputManager.Singleton.IsKeyJustPressed(Keys.Escape) ||
                InputManager.Singleton.IsButtonJustPressed(PlayerIndex.One, Buttons.Start))
            {
                // DoPause ignores this outside levels 1 to 3 and while a loading screen exists.
                DoPause();
            }

            if (!_mPaused)
            {
                // A loading screen moves through its fades before the new level takes over.
                if (_mLoading && _mCurrentLoadingLevel != null)
                {
                    _mCurrentLoadingLevel.Update();

                    // Ended is tested before Ready, so the loading screen is disposed on the frame
                    // its last fade finishes. The null check below then skips the level for that
                    // one frame, and the else branch runs it from the next frame on.
                    if (_mCurrentLoadingLevel.IsLoadingEnded)
                    {
                        _mCurrentLoadingLevel.Dispose();
                        _mCurrentLoadingLevel = null;
                        FadeManager.Singleton.Active = false;
                        _mLoading = false;
                    }
                    else if (_mCurrentLoadingLevel.IsLoadingReady)
                    {
                        // Ready means the first fade has finished. The new level is only
                        // initialised now, so its content loads behind the loading screen, and
                        // EndLoading then starts the second fade.
                        _mCurrentLevel.Init();
                        _mCurrentLoadingLevel.EndLoading();
                    }
                    // In the final fade the new level already runs underneath. This matches Draw,
                    // which shows the level instead of the loading screen in EndingOut.
                    if (_mCurrentLoadingLevel != null && _mCurrentLoadingLevel.State == LoadingLevel.eState.EndingOut)
                    {
                        _mCurrentLevel.Update(dt);
                    }
                }
                else
                {
                    _mCurrentLevel.Update(dt);
                }
            }
            else
            {
                // While paused, only the pause screen updates, so the level is frozen where it
                // was.
                _mLevelPause.Update(dt);
            }
            // These managers keep running during pause and loading, so fades and scenes keep
            // animating.
            FadeManager.Singleton.Update(dt);
            SceneManager.Singleton.Update(dt);
            SoundManager.Singleton.Update();
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            _mSpriteBatch.GraphicsDevice.Clear(Color.Black);

            if (!_mPaused)
            {
                // The loading screen is drawn through Preparing and EndingIn. From EndingOut on,
                // the new level shows through the fade.
                if (_mLoading && _mCurrentLoadingLevel != null && _mCurrentLoadingLevel.State != LoadingLevel.eState.EndingOut)
                {
                    _mCurrentLoadingLevel.Draw(_mSpriteBatch, _mGraphics);
                }
                else
                {
                    _mCurrentLevel.Draw(_mSpriteBatch, _mGraphics);
                }
            }
            else
            {
                _mLevelPause.Draw(_mSpriteBatch, _mGraphics);
            }

            // The fade overlay is drawn last so it covers whatever was drawn above.
            FadeManager.Singleton.Draw(_mSpriteBatch);

            base.Draw(gameTime);
        }
        #endregion
        /// <summary>
        /// Returns the angle of a vector in radians in [0, 2π), counterclockwise on screen where Y
        /// points down. For example, (0, -1) pointing up gives acos(0) = π/2, and (0, 1) gives 2π −
        /// π/2 = 3π/2. The argument is a struct copy, so normalising it leaves the caller's vector
        /// unchanged.
        /// </summary>
        public static float GetAngleFromVector(Vector2 _Vector)
        {
            _Vector.Normalize();
            if (_Vector.Y <= 0)
            {
                return (float)Math.Acos(_Vector.X);
            }
            else
            {
                return MathHelper.TwoPi - (float)Math.Acos(_Vector.X);
            }
        }

        /// <summary>
        /// The inverse of GetAngleFromVector. Y is negated for the downward screen axis, so π/2
        /// gives (0, -1) and a round trip returns the normalised vector.
        /// </summary>
        public static Vector2 GetVectorFromAngle(float _Angle)
        {
            return new Vector2((float)Math.Cos(_Angle), -(float)Math.Sin(_Angle));
        }

        public void DoPause()
        {
            // Pausing is only possible in the three playable levels.
            if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_1
                || _mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_2
                || _mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_3
                )
            {
                // No toggle while a loading screen is active, so pause can't interrupt a fade
                // sequence.
                if (_mCurrentLoadingLevel == null)
                {
                    _mPaused = !_mPaused;
                }
            }
        }

        /// <summary>
        /// Called by a level to move on, such as the menu on Enter. The old level is disposed at
        /// once, while its own Update is still on the stack.
        /// </summary>
        public void SetNextLevel()
        {
            _mCurrentLevel.Dispose();
            _mLevelPause.Dispose();
            // Unloading drops the pause and fade assets too, so both are reloaded right after.
            _mContent.Unload();
            _mLevelPause.Init();
            FadeManager.Singleton.LoadContent(_mContent);

            // The fixed chain is logo, menu, level 1, level 2, level 3, credits, then back to the
            // menu.
            if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_LOGO)
            {
                _mCurrentLevel = new LevelMenu(this, _mContent);
            }
            else if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_MENU)
            {
                _mCurrentLevel = new Level1(this, _mContent);
            }
            else if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_1)
            {
                _mCurrentLevel = new Level2(this, _mContent);
            }
            else if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_2)
            {
                _mCurrentLevel = new Level3(this, _mContent);
            }
            else if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_3)
            {
                _mCurrentLevel = new LevelCredit(this, _mContent);
            }
            else if (_mCurrentLevel._mLevelType == Level.Level_Type.LEVEL_CREDIT)
            {
                _mCurrentLevel = new LevelMenu(this, _mContent);
            }

            // A level with a loading screen isn't initialised here. Update calls its Init once the
            // loading screen reports IsLoadingReady.
            _mCurrentLoadingLevel = _mCurrentLevel.LoadingLevel;
            if (_mCurrentLoadingLevel != null)
            {
                _mCurrentLoadingLevel.Init();
                _mCurrentLoadingLevel.PrepareLoading();
                _mLoading = true;
            }
            else
            {
                _mCurrentLevel.Init();
            }
        }

        /// <summary>
        /// Unlike SetNextLevel, this neither unloads content nor goes through a loading screen, and
        /// only LEVEL_MENU builds a new level.
        /// </summary>
        public void SetLevel(Level.Level_Type LevelType)
        {
            _mCurrentLevel.Dispose();

            switch (LevelType)
            {
                case Level.Level_Type.LEVEL_MENU:
                    _mCurrentLevel = new LevelMenu(this, _mContent);
                    _mCurrentLevel.Init();
                    break;
                default:
                    break;
            }
        }

    }
}
