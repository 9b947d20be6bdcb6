/*
 * Defines the common base of every stage. The game creates a level, calls Init, then calls Update
 * with milliseconds and Draw each frame, and calls Dispose before replacing it. Each level carries
 * a type tag and an optional loading screen.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    /// <summary>
    /// Levels base class
    /// </summary>
    public abstract class Level
    {
        protected ContentManager _mContent;
        
        public WaveMeGame _mGame;
        public Camera _mCamera;
        public UInt32 _mIdCol;

        /// <summary>
        /// The game reads this to pick the next stage in SetNextLevel and to allow pausing only in
        /// LEVEL_1 to LEVEL_3.
        /// </summary>
        public Level_Type _mLevelType;
        /// <summary>
        /// Set by a derived level to get a fade-in and fade-out loading screen. While it stays
        /// null, SetNextLevel calls Init on the level at once.
        /// </summary>
        protected LoadingLevel _mLoadingLevel;
        protected List<CheckPoint> _mCheckList = new List<CheckPoint>();

        public LoadingLevel LoadingLevel
        {
            get { return _mLoadingLevel; }
        }

        public Level(WaveMeGame _Game, ContentManager _Content)
        {
            _mContent = _Content;
            _mGame = _Game;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Update
        /// </summary>
        public abstract void Update(float _Dt);

        /// <summary>
        /// Draw
        /// </summary>
        public abstract void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager);
        
        /// <summary>
        /// Reset
        /// </summary>
        public abstract void Reset();
        
        /// <summary>
        /// Dispose
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// GetCheckList
        /// </summary>
        public List<CheckPoint> GetCheckList()
        {
            // Returns the level's own list, so callers edit the same checkpoints the level holds.
            return _mCheckList;
        }

        public enum Level_Type : int
        {
            LEVEL_LOGO = 0x0,
            LEVEL_INTRO = 0x1,
            LEVEL_MENU = 0x2,
            LEVEL_PAUSE = 0x3,
            LEVEL_1 = 0x4,
            LEVEL_1_TRANSITION = 0x5,
            LEVEL_2 = 0x6,
            LEVEL_2_TRANSITION = 0x7,
            LEVEL_3 = 0x8,
            LEVEL_3_TRANSITION = 0x9,
            LEVEL_4_TRANSITION = 0xA,
            LEVEL_CREDIT = 0xB,
        }
    }
}
