using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    public class InputManager
    {
        public const int NbGamePadMax = 4;

        static InputManager _mSingleton;
        KeyboardState _mCurrentKeyboardState;
        KeyboardState _mLastKeyboardState;

        GamePadState[] _mCurrentGamePadStates;
        GamePadState[] _mLastGamePadStates;

        //---------------------------------------
        InputManager()
        {
            _mLastKeyboardState = _mCurrentKeyboardState = Keyboard.GetState();

            _mCurrentGamePadStates = new GamePadState[NbGamePadMax];
            _mLastGamePadStates = new GamePadState[NbGamePadMax];

            for (int i = 0; i < NbGamePadMax; ++i)
            {
                _mLastGamePadStates[i] = _mCurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        //---------------------------------------
        public static InputManager Singleton
        {
            get
            {
                if (_mSingleton == null)
                {
                    _mSingleton = new InputManager();
                }

                return _mSingleton;
            }
        }

        //---------------------------------------
        // Met à jour les états du clavier et de la manette.
        public void Update()
        {
            // Mise à jour du clavier
            _mLastKeyboardState = _mCurrentKeyboardState;
            _mCurrentKeyboardState = Keyboard.GetState();

            // Mise à jour de la manette
            for (int i = 0; i < NbGamePadMax; ++i)
            {
                _mLastGamePadStates[i] = _mCurrentGamePadStates[i];
                _mCurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        //---------------------------------------
        // Test si une touche du clavier est pressée.
        public bool IsKeyPressed(Keys _Key)
        {
            return _mCurrentKeyboardState.IsKeyDown(_Key);
        }

        //---------------------------------------
        // Test si une touche du clavier n'est pas pressée.
        public bool IsKeyReleased(Keys _Key)
        {
            return _mCurrentKeyboardState.IsKeyUp(_Key);
        }

        //---------------------------------------
        // Test si une touche du clavier vient d'être appuyée.
        public bool IsKeyJustPressed(Keys _Key)
        {
            return _mCurrentKeyboardState.IsKeyDown(_Key) && _mLastKeyboardState.IsKeyUp(_Key);
        }

        //---------------------------------------
        // Test si une touche du clavier vient d'être relachée.
        public bool IsKeyJustReleased(Keys _Key)
        {
            return _mCurrentKeyboardState.IsKeyUp(_Key) && _mLastKeyboardState.IsKeyDown(_Key);
        }

        //---------------------------------------
        // Test si un bouton de la manette est pressé.
        public bool IsButtonPressed(PlayerIndex _Id, Buttons _Button)
        {
            return _mCurrentGamePadStates[(int)_Id].IsButtonDown(_Button);
        }

        //---------------------------------------
        // Test si un bouton de la manette n'est pas pressé.
        public bool IsButtonReleased(PlayerIndex _Id, Buttons _Button)
        {
            return _mCurrentGamePadStates[(int)_Id].IsButtonUp(_Button);
        }

        //---------------------------------------
        // Test si un bouton de la manette vient d'être appuyé.
        public bool IsButtonJustPressed(PlayerIndex _Id, Buttons _Button)
        {
            return _mCurrentGamePadStates[(int)_Id].IsButtonDown(_Button) && _mLastGamePadStates[(int)_Id].IsButtonUp(_Button);
        }

        //---------------------------------------
        // Test si un bouton de la manette vient d'être relaché.
        public bool IsButtonJustReleased(PlayerIndex _Id, Buttons _Button)
        {
            return _mCurrentGamePadStates[(int)_Id].IsButtonUp(_Button) && _mLastGamePadStates[(int)_Id].IsButtonDown(_Button);
        }

        //---------------------------------------
        // Test si le stick gauche bouge au-dela d'une limite donnée.
        public bool IsLeftStickUsed(PlayerIndex _Id, float _Threshold)
        {
            return _mCurrentGamePadStates[(int)_Id].ThumbSticks.Left.LengthSquared() >= _Threshold * _Threshold;
        }

        //---------------------------------------
        // Retourne la valeur du stick gauche.
        public Vector2 GetLeftStickValue(PlayerIndex _Id)
        {
            return _mCurrentGamePadStates[(int)_Id].ThumbSticks.Left;
        }

        //---------------------------------------
        // Retourne l'angle du stick gauche.
        public float GetLeftStickAngle(PlayerIndex _Id)
        {
            return WaveMeGame.GetAngleFromVector(GetLeftStickValue(_Id));
        }
    }
}
