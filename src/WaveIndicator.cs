/*
 * Arrow sprite that shows where the player is steering. Each Update places it OFFSET_INDICATOR
 * units from the wave along the wanted heading, not the current one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Wave_me
{
    class WaveIndicator
    {
        public const float OFFSET_INDICATOR = 100;

        public Sprite _mSprIndicator;
        public int _mNbSriteRay = 4;


        public WaveIndicator()
        {

        }

        public bool Visible
        {
            set
            {
                _mSprIndicator.Visible = value;
            }
        }

        public void Init(ContentManager _ContentManager,uint _SceneId, Vector2 _Position)
        {
            // Init must run before Update or Visible, both of which use this sprite.
            _mSprIndicator = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/WaveIndicator", _ContentManager, _SceneId);
            _mSprIndicator.Origin = new Vector2(_mSprIndicator.Width / 2f, _mSprIndicator.Height / 2f);
            _mSprIndicator.Depth = 0.4f;
        }

        public void Update(float _Dt,Wave _wave, float _wantedDirection)
        {
            Vector2 motionWanted = new Vector2((float)Math.Cos(_wantedDirection), (float)Math.Sin(_wantedDirection));

            motionWanted.Normalize();

            // Heading 0 puts the arrow 100 units to the right of the wave; its rotation is not
            // changed here.
            _mSprIndicator.Position = _wave.Position + motionWanted * OFFSET_INDICATOR;

        }
       
    }
}
