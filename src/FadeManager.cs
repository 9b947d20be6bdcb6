/*
 * Draws a full-screen overlay sprite whose alpha rises or falls over a set time. One shared
 * instance is created on first access to Singleton. Init sets the frame size and LoadContent loads
 * the texture, both before Draw. FadeIn or FadeOut restarts the timer; Update then advances it
 * while Active is set and not paused, and pauses itself once the time passes the duration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    public class FadeManager
    {
        const string SpriteName = "Graphics/Sprites/Fade";

        static FadeManager _mSingleton;

        Texture2D _mSprite;

        Vector2 _mFrameSize = Vector2.Zero;

        bool _mFadeIn = true;
        /// <summary>
        /// Gates both Update and Draw, and is changed only through the Active setter, so starting a
        /// fade does not make it visible.
        /// </summary>
        bool _mActive;
        bool _mPaused;
        float _mTime;
        float _mFadeTime;
        float _mOpacity;

        //---------------------------------------
        FadeManager()
        {
        }

        //---------------------------------------
        public static FadeManager Singleton
        {
            get
            {
                if (_mSingleton == null)
                {
                    _mSingleton = new FadeManager();
                }

                return _mSingleton;
            }
        }

        //---------------------------------------
        // Initialise 
        public void Init(Vector2 _FrameSize)
        {
            _mFrameSize = _FrameSize;
        }

        //---------------------------------------
        // Charge les sprites en mémoire.
        public void LoadContent(ContentManager _ContentManager)
        {
            _mSprite = _ContentManager.Load<Texture2D>(SpriteName);
        }

        //---------------------------------------
        // Lance l'éclaircissement de l'écran en un temps donné.
        public void FadeIn(float _Time)
        {
            _mFadeIn = true;
            _mFadeTime = _Time;
            _mTime = 0.0f;
            _mPaused = false;
        }

        //---------------------------------------
        // Lance l'assombrissement de l'écran en un temps donné.
        public void FadeOut(float _Time)
        {
            _mFadeIn = false;
            _mFadeTime = _Time;
            _mTime = 0.0f;
            _mPaused = false;
        }

        //---------------------------------------
        // Accesseurs sur les attributs.
        public bool Pause
        {
            get
            {
                return _mPaused;
            }
            set
            {
                _mPaused = value;
            }
        }

        public bool AtEnd
        {
            get
            {
                // Strict comparison: when elapsed time exactly equals the duration, the fade still
                // counts as running. Before any fade both values are 0, so this is false.
                return (_mTime > _mFadeTime);
            }
        }

        public bool Active
        {
            get
            {
                return _mActive;
            }
            set
            {
                _mActive = value;
            }
        }

        public bool IsFadingIn
        {
            get
            {
                return _mFadeIn;
            }
        }

        //---------------------------------------
        // Met à jour.
        public void Update(float _Dt)
        {
            // L'effet faded est-il activé ?
            if(!_mActive || _mPaused)
            {
                // Time stays frozen here, so Draw keeps showing the last computed opacity.
                return;
            }

            // Effet fini ?
            if (_mTime > _mFadeTime)
            {
                // Self-pausing stops further updates until FadeIn, FadeOut or the Pause setter
                // clears the flag.
                _mPaused = true;
                return;
            }

            _mTime += _Dt;
            // With a 2-second fade and 0.5-second steps, the third step gives time 1.5 and opacity
            // 0.75, or 0.25 for a fade-out. With a zero duration and a positive step, the ratio is
            // infinite and clamps to 1.
            _mOpacity = MathHelper.Clamp(_mTime / _mFadeTime, 0.0f, 1.0f);

            if (!_mFadeIn)
            {
                _mOpacity = 1.0f - _mOpacity;
            }
        }

        //---------------------------------------
        // Dessine le FX.
        public void Draw(SpriteBatch _SpriteBatch)
        {
            if (!Active)
            {
                return;
            }

            _SpriteBatch.Begin();

            Color color = Color.White;
            // Opacity 0.75 becomes alpha 191, since the cast truncates 191.25.
            color.A = (byte)(_mOpacity * 255.0f);

            // The scale stretches the texture to the frame size; a 64x64 texture in a 1280x720
            // frame gets scale 20 by 11.25. Without Init, the size is zero and nothing visible is
            // drawn.
            _SpriteBatch.Draw(
                    _mSprite,
                    Vector2.Zero,
                    new Rectangle(0, 0, _mSprite.Width, _mSprite.Height),
                    color,
                    0.0f,
                    Vector2.Zero,
                    new Vector2(_mFrameSize.X / _mSprite.Width, _mFrameSize.Y / _mSprite.Height),
                    SpriteEffects.None,
                    0);

            _SpriteBatch.End();
        }

    }
}
