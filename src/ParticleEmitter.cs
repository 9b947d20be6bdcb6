/*
 * Spawns particles from an emitter at a fixed rate. For each new particle, every
 * EmitterParticleParameters entry in the list draws one random ParticleParameters set. Update
 * turns elapsed time into whole spawns, gives each newer particle a slightly different depth from
 * the older ones, and then ages all particles, disposing the dead ones from the scene. Every range
 * is stored as an ordered (min, max) pair, and values are drawn uniformly inside it.
 * BackgroundComparer is a separate sort order on depth.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Wave_me
{
    /// <summary>
    /// Sorts backgrounds by depth, larger depth first. For example, depths 0.2, 0.8 and 0.5 sort as
    /// 0.8, 0.5, 0.2, and equal depths compare as 0.
    /// </summary>
    public class BackgroundComparer : IComparer<Background>
    {
        public int Compare(Background _Bg1, Background _Bg2)
        {
            if (_Bg1.Depth > _Bg2.Depth)
                return -1;
            if (_Bg1.Depth < _Bg2.Depth)
                return 1;
            else
                return 0;
        }
    }

    /// <summary>
    /// Particle emitter
    /// </summary>
    public class ParticleEmitter
    {
        /// <summary>
        /// Shared spawn settings. The LifeRange setter writes into this object, so the caller's
        /// EmitterParameters instance changes too.
        /// </summary>
        private EmitterParameters _mParameters;

        private Vector2 _mPosition = new Vector2();
        private Vector2 _mDirection = new Vector2();

        /// <summary>
        /// Milliseconds not yet spent on spawns, carried from one Update to the next.
        /// </summary>
        private float _mTime = 0.0f;
        private Random _mRand = new Random();

        private List<EmitterParticleParameters> _mParametersList = new List<EmitterParticleParameters>();
        private List<Particle> _mParticles = new List<Particle>();

        public ParticleEmitter(EmitterParameters _Parameters, List<EmitterParticleParameters> _ParametersList)
        {
            _mParameters = _Parameters;
            _mParametersList = _ParametersList;
        }

        public Vector2 Position
        {
            set { _mPosition = value; }
            get { return _mPosition; }
        }
        public Vector2 Direction
        {
            // Always stored as a unit vector, since GetAngleFromVector and the particle directions
            // rely on its direction only.
            set { _mDirection = Vector2.Normalize(value); }
            get { return _mDirection; }
        }

        public Vector2 LifeRange
        {
            set
            {
                // Stored as (min, max) whatever the order given, so ParticleLife never gets a
                // negative span.
                _mParameters.ParticleLifeRange.X = Math.Min(value.X, value.Y);
                _mParameters.ParticleLifeRange.Y = Math.Max(value.X, value.Y);
            }
            get { return _mParameters.ParticleLifeRange; }
        }
        private float ParticleLife
        {
            get
            {
                // A uniform life in [X, Y). For example, the range (500, 1500) with a draw of 0.25
                // gives 750.
                return (float)_mRand.NextDouble() * (LifeRange.Y - LifeRange.X) + LifeRange.X;
            }
        }

        /// <summary>
        /// Update
        /// </summary>
        public void Update(float _Dt)
        {
            _mTime += _Dt;
            // The whole number of spawn periods elapsed. For example, a Frequency of 50 with 130
            // ms accumulated gives 2 spawns and leaves 30 ms for the next call.
            Int32 count = (Int32)(_mTime / _mParameters.Frequency);

            if(count > 0)
            {
                _mTime -= _mParameters.Frequency * count;
                List<ParticleParameters> particleParameters = new List<ParticleParameters>();
                for(int idx_count = 0; idx_count < count; ++idx_count)
                {
                    foreach(Particle particle in _mParticles)
                    {
                        // Before each spawn, every existing particle moves by DepthStep, so older
                        // particles end up further from the new one, which starts at the base
                        // Depth.
                        particle.Depth += _mParameters.DepthStep;
                    }
                    particleParameters.Clear();
                    foreach (EmitterParticleParameters parameters in _mParametersList)
                    {
                        // One parameter set per entry, drawn with the emitter's direction, in list
                        // order.
                        particleParameters.Insert(particleParameters.Count, parameters.GetNewParticleParameters(_mRand, Direction));
                    }
                    _mParticles.Add(new Particle(_mParameters.SpriteFilename, _mParameters.ContentManager, _mParameters.SceneId, Position, _mParameters.SpriteOrigin, _mParameters.Depth, ParticleLife, particleParameters));
                    // Staggers particles spawned in the same call. The one at idx_count is
                    // pre-aged by idx_count × Frequency, so in the example two spawns get 0 and 50
                    // ms.
                    _mParticles[_mParticles.Count - 1].Update(idx_count * _mParameters.Frequency);
                }
            }
            // The loop runs backwards, so RemoveAt doesn't shift particles that are still to be
            // visited. New particles are also aged by the full _Dt here.
            for (int idx = _mParticles.Count - 1; idx >= 0; --idx)
            {
                _mParticles[idx].Update(_Dt);
                if (_mParticles[idx].Dead)
                {
                    // A dead particle is removed from the emitter's scene before it leaves the
                    // list.
                    _mParticles[idx].Dispose(_mParameters.SceneId);
                    _mParticles.RemoveAt(idx);
                }
            }
        }
    }

    /// <summary>
    /// A plain holder for what every particle of one emitter shares. The constructor overwrites all
    /// the field defaults.
    /// </summary>
    public class EmitterParameters
    {
        public string SpriteFilename = "";
        public ContentManager ContentManager;
        public UInt32 SceneId;
        public Vector2 SpriteOrigin;
        public float Depth = 0.5f;
        /// <summary>
        /// Added to every older particle's depth each time a new particle is spawned.
        /// </summary>
        public float DepthStep = 0.01f;
        public UInt32 SpriteNbFrames;
        public float Fps;
        public Vector2 ParticleLifeRange;
        /// <summary>
        /// Milliseconds between spawns. The emitter divides by it in each Update.
        /// </summary>
        public float Frequency;

        /// <summary>
        /// Constructor
        /// </summary>
        public EmitterParameters(string _SpriteFilename, ContentManager _ContentManager, UInt32 _SceneId, Vector2 _SpriteOrigin,
            UInt32 _SpriteNbFrames, float _Fps, float _Depth, float _DepthStep, Vector2 _ParticleLifeRange, float _Frequency)
        {
            SpriteFilename = _SpriteFilename;
            ContentManager = _ContentManager;
            SceneId = _SceneId;
            SpriteOrigin = _SpriteOrigin;
            SpriteNbFrames = _SpriteNbFrames;
            Fps = _Fps;
            Depth = _Depth;
            DepthStep = _DepthStep;
            ParticleLifeRange = _ParticleLifeRange;
            Frequency = _Frequency;
        }
    }

    /// <summary>
    /// Holds the random ranges for one parameter set. Opacity and both scales default to exactly 1,
    /// and every other range defaults to 0.
    /// </summary>
    public class EmitterParticleParameters
    {
        private Vector2 _mTimeCoefRange = new Vector2(0.0f);
        private Vector2 _mOpacityRange = new Vector2(1.0f);
        private Vector2 _mScaleXRange = new Vector2(1.0f);
        private Vector2 _mScaleYRange = new Vector2(1.0f);
        private Vector2 _mRotationSpeedRange = new Vector2(0.0f);
        private Vector2 _mDirectionRange = new Vector2(0.0f);
        /// <summary>
        /// When true, the drawn direction angle is relative to the emitter's direction. When false,
        /// it is an absolute screen angle.
        /// </summary>
        private Boolean _mEmitterDirection = true;
        private Vector2 _mSpeedRange = new Vector2(0.0f);
        

        public EmitterParticleParameters()
        { }
        public EmitterParticleParameters(Vector2 _TimeCoefRange, Vector2 _OpacityRange, Vector2 _ScaleXRange, Vector2 _ScaleYRange, Vector2 _RotationSpeedRange, Vector2 _DirectionRange, Boolean _EmitterDirection, Vector2 _SpeedRange)
        {
            TimeCoefRange = _TimeCoefRange;
            OpacityRange = _OpacityRange;
            ScaleXRange = _ScaleXRange;
            ScaleYRange = _ScaleYRange;
            RotationSpeedRange = _RotationSpeedRange;
            DirectionRange = _DirectionRange;
            EmitterDirection = _EmitterDirection;
            SpeedRange = _SpeedRange;
        }
        public Vector2 TimeCoefRange
        {
            set {
                // Both ends are clamped to [0, 1] before ordering. For example, (1.5, 0.2) is
                // stored as (0.2, 1).
                value.X = MathHelper.Clamp(value.X, 0.0f, 1.0f);
                value.Y = MathHelper.Clamp(value.Y, 0.0f, 1.0f);
                _mTimeCoefRange.X = Math.Min(value.X, value.Y);
                _mTimeCoefRange.Y = Math.Max(value.X, value.Y);
            }
            get {
                return _mTimeCoefRange;
            }
        }
        public Vector2 OpacityRange
        {
            set
            {
                // Same clamp to [0, 1] as TimeCoefRange, so a drawn opacity never leaves that
                // interval.
                value.X = MathHelper.Clamp(value.X, 0.0f, 1.0f);
                value.Y = MathHelper.Clamp(value.Y, 0.0f, 1.0f);
                _mOpacityRange.X = Math.Min(value.X, value.Y);
                _mOpacityRange.Y = Math.Max(value.X, value.Y);
            }
            get
            {
                return _mOpacityRange;
            }
        }
        public Vector2 ScaleXRange
        {
            set
            {
                // Stored as (min, max) so the draw in GetNewParticleParameters never has a
                // negative span. The other unclamped ranges below do the same.
                _mScaleXRange.X = Math.Min(value.X, value.Y);
                _mScaleXRange.Y = Math.Max(value.X, value.Y);
            }
            get
            {
                return _mScaleXRange;
            }
        }
        public Vector2 ScaleYRange
        {
            set
            {
                _mScaleYRange.X = Math.Min(value.X, value.Y);
                _mScaleYRange.Y = Math.Max(value.X, value.Y);
            }
            get
            {
                return _mScaleYRange;
            }
        }
        public Vector2 RotationSpeedRange
        {
            set
            {
                _mRotationSpeedRange.X = Math.Min(value.X, value.Y);
                _mRotationSpeedRange.Y = Math.Max(value.X, value.Y);
            }
            get
            {
                return _mRotationSpeedRange;
            }
        }
        public Vector2 DirectionRange
        {
            set
            {
                // In radians, because the drawn value goes to GetVectorFromAngle.
                _mDirectionRange.X = Math.Min(value.X, value.Y);
                _mDirectionRange.Y = Math.Max(value.X, value.Y);
            }
            get
            {
                return _mDirectionRange;
            }
        }
        public Boolean EmitterDirection
        {
            set
            {
                _mEmitterDirection = value;
            }
            get
            {
                return _mEmitterDirection;
            }
        }
        public Vector2 SpeedRange
        {
            set
            {
                _mSpeedRange.X = Math.Min(value.X, value.Y);
                _mSpeedRange.Y = Math.Max(value.X, value.Y);
            }
            get
            {
                return _mSpeedRange;
            }
        }

        /// <summary>
        /// Draws each value uniformly in its range, using the emitter's shared Random. Take a
        /// direction of (0, -1), so π/2, and a drawn angle of 0.2 with EmitterDirection set. This
        /// gives 1.77 rad, which turns into the vector (-0.198, -0.980), pointing up and slightly
        /// to the left.
        /// </summary>
        public ParticleParameters GetNewParticleParameters(Random _Rand, Vector2 _EmitterDirection)
        {
            ParticleParameters particleParameters = new ParticleParameters();
            particleParameters.TimeCoef = (float)_Rand.NextDouble() * (_mTimeCoefRange.Y - _mTimeCoefRange.X) + _mTimeCoefRange.X;
            particleParameters.Opacity = (float)_Rand.NextDouble() * (_mOpacityRange.Y - _mOpacityRange.X) + _mOpacityRange.X;
            particleParameters.Scale = new Vector2( (float)_Rand.NextDouble() * (_mScaleXRange.Y - _mScaleXRange.X) + _mScaleXRange.X,
                                                    (float)_Rand.NextDouble() * (_mScaleYRange.Y - _mScaleYRange.X) + _mScaleYRange.X);
            particleParameters.RotationSpeed = (float)_Rand.NextDouble() * (_mRotationSpeedRange.Y - _mRotationSpeedRange.X) + _mRotationSpeedRange.X;
            float direction = (float)_Rand.NextDouble() * (_mDirectionRange.Y - _mDirectionRange.X) + _mDirectionRange.X;
            if (EmitterDirection == true)
            {
                direction += WaveMeGame.GetAngleFromVector(_EmitterDirection);
            }
            // The result is always a unit vector, and Speed carries the magnitude separately.
            particleParameters.Direction = WaveMeGame.GetVectorFromAngle(direction);
            particleParameters.Speed = (float)_Rand.NextDouble() * (_mSpeedRange.Y - _mSpeedRange.X) + _mSpeedRange.X;
            return particleParameters;
        }
    }
}
