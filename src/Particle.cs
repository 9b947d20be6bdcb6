/*
 * Animates one sprite over a fixed lifetime by blending between keyframes sorted by TimeCoef. The
 * constructor creates the sprite and pads the keyframe list so it runs from 0 to 1. Each Update
 * advances the clock, blends opacity, scale, spin, direction and speed between the current and
 * next keyframe, then steps forward once the next one is reached.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
using System;

namespace Wave_me
{
    public class Particle
    {
        /// <summary>
        /// Lifetime in the same units as the Update delta; each keyframe's TimeCoef is a fraction
        /// of it.
        /// </summary>
        private float _mLifeDuration;
        private float _mTime;
        private Sprite _mSprite;

        private List<ParticleParameters> _mParameters;
        /// <summary>
        /// Index of the keyframe being left; it only grows, by at most one per Update.
        /// </summary>
        private int _mCurrentParameter;
        /**
        La Fonction prend en compte les paramètres suivants :
        texture
        contentManager
        Identifiant sur la scene
        vecteur position
        vecteur origine
        depth
        duree de vie
        les paramètres de la particule
        */
        public Particle(string _FileName, ContentManager _ContentManager, uint _SceneId,
            Vector2 _Position, Vector2 _Origin, float _Depth, float _LifeDuration, List<ParticleParameters> _Parameters)
        {
            _mSprite = SceneManager.Singleton.GetNewSprite(_FileName, _ContentManager, _SceneId);
            _mSprite.Position = _Position;
            _mSprite.Origin = _Origin;
            _mSprite.Depth = _Depth;

            _mLifeDuration = _LifeDuration;
            // The caller's list is kept by reference, so the sort and insertions below also change
            // that list.
            _mParameters = _Parameters;

            _mParameters.Sort(new ParticleParametersComparer());

            // After these two steps there are at least two keyframes, the first at TimeCoef 0 and
            // the last at 1; an empty list becomes a default keyframe plus a copy at 1, so the
            // particle keeps its start values.
            if (_mParameters.Count == 0 || _mParameters[0].TimeCoef > 0)
            {
                _mParameters.Insert(0, new ParticleParameters());
            }

            if (_mParameters[_mParameters.Count - 1].TimeCoef < 1)
            {
                ParticleParameters p = ParticleParameters.Copy(_mParameters[_mParameters.Count - 1]);
                p.TimeCoef = 1;
                _mParameters.Add(p);
            }
        }

        /**
        Fonction supprimant la particule notament quand elle est morte
        */
        public void Dispose(uint _SceneId)
        {
            SceneManager.Singleton.GetScene(_SceneId).RemoveSprite(_mSprite);
        }
        public bool Dead
        {
            // A lifetime of zero or less makes the particle dead from the start.
            get { return _mTime >= _mLifeDuration; }
        }

        /**
        Depth : le dernier shader aura la petite valeur (donc le sprite le plus au premier plan)
        */
        public float Depth
        {
            get { return _mSprite.Depth; }
            set { _mSprite.Depth = value; }
        }

        /**
        Récupérer les paramètres de la particule
        */
        private ParticleParameters CurrentParameters
        {
            get
            {
                if (_mCurrentParameter < _mParameters.Count && _mParameters.Count > 0)
                {

                    return _mParameters[_mCurrentParameter];
                }

                return null;
            }
        }

        private ParticleParameters NextParameters
        {
            get
            {
                if (_mCurrentParameter < _mParameters.Count - 1 && _mParameters.Count > 0)
                {
                    return _mParameters[_mCurrentParameter + 1];
                }

                return null;
            }
        }

        /*
        Jouer sur tous les paramètres possibles de la particule
        */
        /**
        Fonction prenant en paramètre le temps d'_Update
        */
        public void Update(float _Dt)
        {
            if (Dead)
            {
                _mSprite.Visible = false;
                return;
            }

            // The step is clamped so _mTime never passes the lifetime: life 1.0, time 0.95 and dt
            // 0.1 add only 0.05.
            _mTime += Math.Min(_Dt, _mLifeDuration - _mTime);

            ParticleParameters a = CurrentParameters;
            ParticleParameters b = NextParameters;

            // Once the index reaches the last keyframe there is no next one, so nothing is blended
            // after that.
            if (CurrentParameters == null || NextParameters == null)
            {
                return;
            }

            float a_t = a.TimeCoef * _mLifeDuration;
            float b_t = b.TimeCoef * _mLifeDuration;
            // Fraction of the way from a to b: life 2, a at 0.25 and b at 0.75 give a_t 0.5 and
            // b_t 1.5, so at _mTime 1.0, c is 0.5. A time past b, or b at the same time as a,
            // gives 1, so the blend stays between the two keyframes.
            float c = b_t > a_t ? Math.Min((_mTime - a_t) / (b_t - a_t), 1) : 1;

            /**
            Jouer sur l'opacité
            Scale
            rotationSpeed
            Jouer sur les mouvements de la particule
            */
            _mSprite.Opacity = MathHelper.Lerp(a.Opacity, b.Opacity, c);

            _mSprite.Scale = new Vector2(
                MathHelper.Lerp(a.Scale.X, b.Scale.X, c),
                MathHelper.Lerp(a.Scale.Y, b.Scale.Y, c));

            float s = MathHelper.Lerp(a.RotationSpeed, b.RotationSpeed, c);
            _mSprite.Orientation += s * _Dt;

            Vector2 d = new Vector2(
                MathHelper.Lerp(a.Direction.X, b.Direction.X, c),
                MathHelper.Lerp(a.Direction.Y, b.Direction.Y, c));

            // The blend is renormalized so speed alone sets distance; opposite directions at c 0.5
            // blend to zero and the sprite does not move that frame.
            if (d != Vector2.Zero)
            {
                d.Normalize();
                float v = MathHelper.Lerp(a.Speed, b.Speed, c);
                _mSprite.Position += d * v * _Dt;
            }

            // Only one keyframe is passed per call, so a delta spanning several keyframes is
            // caught up over the following calls.
            if (b_t <= _mTime)
            {
                _mCurrentParameter++;
            }
        }
    }
}
