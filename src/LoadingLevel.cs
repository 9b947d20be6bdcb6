/*
 * Base for screens shown between stages, driven by FadeManager through three states.
 * PrepareLoading starts the first fade in Preparing. The game then initialises the next level, and
 * EndLoading starts the second fade in EndingIn. Update starts the last fade in EndingOut and
 * hides the logo. Derived screens must create _mSpriteLogo in Init, because Update hides it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    abstract public class LoadingLevel : Level
    {
        public Sprite _mSpriteLogo;

        /// <summary>
        /// Preparing is the enum's default, so the state is Preparing even before PrepareLoading
        /// runs.
        /// </summary>
        private eState _mState;
        public eState State { get { return _mState; } }

        public LoadingLevel(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            _mContent = _Content;
            _mGame = _Game;
        }

        public Boolean IsLoadingReady
        {
            // True once the first fade has finished, which tells the game to initialise the next
            // level.
            get { return FadeManager.Singleton.AtEnd && State == eState.Preparing; }
        }
        public Boolean IsLoadingEnded
        {
            get { return FadeManager.Singleton.AtEnd && State == eState.EndingOut; }
        }

        public void PrepareLoading()
        {
            FadeManager.Singleton.FadeOut(1000.0f);
            // Activates the fade overlay, which the game switches off again when IsLoadingEnded
            // becomes true.
            FadeManager.Singleton.Active = true;
            _mState = eState.Preparing;
        }

        public void EndLoading()
        {
            FadeManager.Singleton.FadeIn(1000.0f);
            _mState = eState.EndingIn;
        }

        /// <summary>
        /// Called by the game each frame during loading. It only acts in EndingIn, and it is
        /// separate from the Update(float) every level must override.
        /// </summary>
        public void Update()
        {
            switch (State)
            {
                case eState.EndingIn:
                    if (FadeManager.Singleton.AtEnd)
                    {
                        FadeManager.Singleton.FadeOut(1000.0f);
                        _mState = eState.EndingOut;
                        // The logo is hidden because from now on the game draws the new level
                        // under the last fade.
                        _mSpriteLogo.Visible = false;
                    }
                    break;
            }
        }
        public enum eState
        {
            Preparing,
            EndingIn,
            EndingOut
        }
    }
}
