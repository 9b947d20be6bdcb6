/*
 * Holds one particle keyframe: when it applies as a fraction of the lifetime, plus opacity, scale,
 * spin speed, direction and speed. The setters keep TimeCoef and Opacity within 0..1 and Direction
 * unit length or zero, and both constructors and Copy go through them.
 */
using Microsoft.Xna.Framework;

namespace Wave_me
{
    /*
    Ensemble des paramètres de la particule
    */
    public class ParticleParameters
    {
        /*
        Différents paramètres concernant l'opacité la rotation la vitesse les échelles la direction du projectile
        */
        /**
        Le vecteur direction doit être unitaire
        */
        private float _mTimeCoef;
        public float _mRotationSpeed;
        /// <summary>
        /// These defaults give a fully opaque keyframe at unit scale with no spin or motion, which
        /// Particle inserts at time 0 when needed.
        /// </summary>
        private float _mOpacity = 1;
        private Vector2 _mScale = new Vector2(1);
        /// <summary>
        /// This field is public, so writing it directly skips the normalization done by the
        /// Direction setter.
        /// </summary>
        public Vector2 _mDirection = Vector2.Zero;
        public float _mSpeed;

        public ParticleParameters() { }

        public ParticleParameters(float _TimeCoef, float _Opacity, Vector2 _Scale, float _RotationSpeed, Vector2 _Direction, float _Speed)
        {
            TimeCoef = _TimeCoef;
            Opacity = _Opacity;
            Scale = _Scale;
            RotationSpeed = _RotationSpeed;
            Direction = _Direction;
            Speed = _Speed;
        }

        /**
        TimeCoef entre 0 et 1
        */
        public float TimeCoef
        {
            get { return _mTimeCoef; }
            set { _mTimeCoef = MathHelper.Clamp(value, 0, 1); }
        }

        /*Opacity entre 0 (invisible) et 1
        */
        public float Opacity
        {
            get { return _mOpacity; }
            set { _mOpacity = MathHelper.Clamp(value, 0, 1); }
        }

        public Vector2 Scale
        {
            get { return _mScale; }
            set { _mScale = value; }
        }

        /*
        En radians par secondes
        */
        public float RotationSpeed
        {
            get { return _mRotationSpeed; }
            set { _mRotationSpeed = value; }
        }

        public Vector2 Direction
        {
            get { return _mDirection; }
            // A zero vector stays zero because normalizing it would give NaN components.
            set { _mDirection = value == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(value); }
        }

        public float Speed
        {
            get { return _mSpeed; }
            set { _mSpeed = value; }
        }

        /**
        Copie d'un paramètres de la particule à un autre
        */
        public static ParticleParameters Copy(ParticleParameters _Parameters)
        {
            // The values pass through the setters again; they are already clamped and normalized,
            // so the copy equals the source.
            return new ParticleParameters(_Parameters.TimeCoef, _Parameters.Opacity, _Parameters.Scale, _Parameters.RotationSpeed, _Parameters.Direction, _Parameters.Speed);
        }
    }
}
