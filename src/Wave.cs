/*
 * Player-controlled wave. Init loads the wave, trail and shock sprites, the direction indicator
 * and a particle trail, and Update must then run once per frame. Each Update reads input to grow
 * or shrink the wave and to pick a heading, and turns toward that heading at a limited rate. It
 * then pushes the wave through flow zones and bounces it off walls with a health loss. After that
 * it plays the bounce deformation, handles checkpoints and respawn, and finally moves the sprite
 * and refreshes the trail, whose frame and particle lifetime both follow health.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Wave_me
{

    public class Wave
    {
        //Modèle
        private Sprite _mSprWave;
        /// <summary>
        /// The trail frame is chosen from health on each Update rather than played as an animation.
        /// </summary>
        public Sprite _mSprWaveTrail;
        /// <summary>
        /// Placed and restarted at every bounce.
        /// </summary>
        private Sprite _mSprWaveChock;
        //Orientation 
        private float _mDirection;
        /// <summary>
        /// Uniform scale applied to the wave sprite; Update keeps it between SizeMin and SizeMax.
        /// </summary>
        private float _mSize = 1;
        //LifeTime
        private float _mLastSizedTime;
        /// <summary>
        /// Time since the last respawn; growing is refused until it exceeds 40 frames' worth of
        /// _Dt.
        /// </summary>
        private float _mLastRespawnTime;
        /// <summary>
        /// Reset only when rumble is switched off while the button is up.
        /// </summary>
        private float _mLastVibrationTime;
        private Random _mRandom = new Random();
        /// <summary>
        /// Accumulates _Dt while in water and drives the particle volume counter below.
        /// </summary>
        private float _mTimeSpecialZone;
        //Caractéristiques de la vague

        public float _mHealth;
        //Volume de particule en zone spéciale
        public float _mVolSpecialZone;
        /// <summary>
        /// Whether the previous Update touched a traversable wall without bouncing; while set,
        /// traversable walls let the wave keep passing through.
        /// </summary>
        private bool _mInATraversableWall;
        private float _mBounceCounter;
        private WaveIndicator _mIndicator;
            

        //Gestion d'input
        private Vector2 _mStartPos;
        /// <summary>
        /// Point ahead of the wave along its current heading, recomputed on each Update.
        /// </summary>
        private Vector2 _mOffsetPosition;
        private float _mOffset;

        private Level _mCurrentLevel;
        private CheckPoint _mCurrentCheckPoint;
        /// <summary>
        /// Jitter added to the position while the grown wave shakes; it flips sign every frame, so
        /// the shifts cancel over two frames.
        /// </summary>
        private Vector2 _mOffsetNoise;
        private bool _mNoised;

        private bool _mInWater;

        /// <summary>
        /// Time since the last bounce. It starts above DeformationTime so that no deformation plays
        /// before the first bounce.
        /// </summary>
        private float _mDeformationTime;

        private WaveParameters _mParameters;


        //Trail
        private Vector2 _mLastPosition;
        private ParticleEmitter _mEmitter;
        /// <summary>
        /// Health recorded when the current checkpoint was reached; it competes with the
        /// checkpoint's own respawn health.
        /// </summary>
        private float _mLastHealthCheckpoint;

        public Wave()
        {

        }



        //Accesseurs
        public Vector2 Position
        {
            get
            {
                return _mSprWave.Position;
            }

            set
            {
                _mSprWave.Position = value;
            }
        }

        public float Direction
        {
            get
            {
                return _mDirection;
            }
            set
            {
                _mDirection = value;
            }
        }

        public float Orientation
        {
            get
            {
                return _mSprWave.Orientation;
            }
            set
            {
                _mSprWave.Orientation = value;
            }
        }

        public float Size
        {
            get
            {
                return _mSize;
            }
            set
            {
                _mSize = value;


                // Scale follows Size at once, but during a bounce UpdateDeformation overwrites it
                // later in the same Update.
                _mSprWave.Scale = new Vector2(_mSize);
            }
        }

        public Sprite Sprite
        {
            get
            {
                return _mSprWave;
            }
        }

        
        //Permet de récupérer la position offset le but est de récupérer une position de la où la wavey sera
        public Vector2 GetOffsetPosition()
        {
            return _mOffsetPosition;
        }

        /// <summary>
        /// Must run before Update or Reset, which use the sprites and parameters set here. The
        /// level needs at least one checkpoint, because the first one becomes current.
        /// </summary>
        public void Init(ContentManager _ContentManager, uint _SceneId, Vector2 _Position, Level _Level,WaveParameters _Parameters)
        {
            _mParameters = _Parameters;

            //Initialisation du sprite avec la texture
            _mSprWave = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Wave", _ContentManager, _SceneId, 11, 10f);
            _mSprWave.Loop = true;
            _mSprWave.Origin = new Vector2(_mSprWave.Width / 2f, _mSprWave.Height / 2f);
            _mSprWave.Depth = 0.4f;
            _mSprWave.SetBoundingSphere(0);
            _mStartPos = _Position;

            // Initialisation des textures
            _mSprWaveTrail = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Wavetrail", _ContentManager, _SceneId, 21, 10f);
            _mSprWaveTrail.Play = false;
            _mSprWaveTrail.Origin = new Vector2(_mSprWaveTrail.Width / 2f, _mSprWaveTrail.Height / 2f);
            _mSprWaveTrail.Depth = 0.4f;
            _mSprWaveTrail.Visible = true;

            //initialisation des textures du choc
            _mSprWaveChock = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Wavechock", _ContentManager, _SceneId, 17, 10f);
            _mSprWaveChock.Play = false;
            _mSprWaveChock.Origin = new Vector2(_mSprWaveChock.Width / 2f, _mSprWaveChock.Height / 2f);
            _mSprWaveChock.Depth = 0.4f;

            _mIndicator = new WaveIndicator();
            _mIndicator.Init(_ContentManager, _SceneId, _Position);

            Position = _Position;
            Orientation = 0;
            // One unit past DeformationTime keeps UpdateDeformation idle until a bounce resets the
            // timer.
            _mDeformationTime = _mParameters.DeformationTime + 1.0f;
            _mDirection = 0;
            _mHealth = _mParameters.Health;
            Size = _mParameters.SizeMin;

            //Initialisation du niveau pour le checkpoint
            _mCurrentLevel = _Level;
            // Index 0 is the starting checkpoint; later ones are taken only when their _mId is
            // higher.
            _mCurrentCheckPoint = _Level.GetCheckList()[0];

            //initialisation du trail
            _mParameters = _Parameters;

            _mLastPosition = Position;

             EmitterParameters param = new EmitterParameters("Graphics/Sprites/Particle", _ContentManager, _SceneId,
                 new Vector2(7.0f,7.0f),//taille de l'emiter
                 0,//layer
                 0.0f,//init speed
                 0.5f,//init scale
                 0.01f,//rate
                 new Vector2(_mParameters.TrailDurationMax), // range
                 250f); // particule max


           
            float dirOffset = 0.5f;
           
            
            // Six particle stages listed with life values rising from 0 to 1. Size and opacity
            // grow from 0 to 1 along them, and every stage shares the same offset range and half
            // the wave speed.
            List<EmitterParticleParameters> trailParameters = new List<EmitterParticleParameters>(); 

            trailParameters.Insert(trailParameters.Count, new EmitterParticleParameters(
            new Vector2(0.0f),//life durtion
            new Vector2(0.1f),//vitesse
            new Vector2(0.0f),//taille
            new Vector2(0.0f),//opacité
            new Vector2(0.0f),//rotation
            new Vector2(-dirOffset, dirOffset),//offset
            true,
            new Vector2(_mParameters.Speed*0.5f)));

             trailParameters.Insert(trailParameters.Count, new EmitterParticleParameters(
           new Vector2(0.2f),//life durtion
           new Vector2(1.0f),//vitesse
           new Vector2(0.6f),//taille
                 new Vector2(0.60f),//opacité
                new Vector2(-0.001f,0.001f),//rotation
                new Vector2(-dirOffset, dirOffset),//offset
                true,
                new Vector2(_mParameters.Speed*0.5f)));

               trailParameters.Insert(trailParameters.Count, new EmitterParticleParameters(
                 new Vector2(0.4f),//life durtion
                  new Vector2(1.0f),//vitesse
                   new Vector2(0.8f),//taille
                 new Vector2(0.80f),//opacité
                new Vector2(-0.001f,0.001f),//rotation
                new Vector2(-dirOffset, dirOffset),//offset
                true,
                new Vector2(_mParameters.Speed*0.5f)));

            trailParameters.Insert(trailParameters.Count, new EmitterParticleParameters(
                 new Vector2(0.7f),//life durtion
                  new Vector2(0.5f),//vitesse
                   new Vector2(0.9f),//taille
                 new Vector2(0.90f),//opacité
                new Vector2(-0.001f,0.001f),//rotation
                new Vector2(-dirOffset, dirOffset),//offset
                true,
                new Vector2(_mParameters.Speed*0.5f)));

            trailParameters.Insert(trailParameters.Count, new EmitterParticleParameters(
                 new Vector2(0.9f),//life durtion
                  new Vector2(0.2f),//vitesse
                   new Vector2(1.0f),//taille
                 new Vector2(1.0f),//opacité
                new Vector2(-0.001f,0.001f),//rotation
                new Vector2(-dirOffset, dirOffset),//offset
                true,
                new Vector2(_mParameters.Speed*0.5f)));

            trailParameters.Insert(trailParameters.Count, new EmitterParticleParameters(
                 new Vector2(1.0f),//life durtion
                  new Vector2(0.0f),//vitesse
                   new Vector2(1f),//taille
                 new Vector2(1f),//opacité
                new Vector2(0.0f),//rotation
                new Vector2(-dirOffset, dirOffset),//offset
                true,
                new Vector2(_mParameters.Speed*0.5f)));
             

             _mEmitter = new ParticleEmitter(param,trailParameters);
            

        }

        /// <summary>
        /// Restores position, heading and full health only; size, checkpoint, timers and trail keep
        /// their current values.
        /// </summary>
        public void Reset()
        {
            //réinitialisation des données
            Position = _mStartPos;
            Orientation = 0;
            _mDirection = 0.0f;
            _mHealth = _mParameters.Health;

        }

        public void Update(float _Dt)
        {
            // Saved so that the emitter's direction can be this frame's movement.
            _mLastPosition = Position;
            
            _mOffsetPosition = Vector2.Zero;

            //LifeTime
            //Calcul du temp passé sur le boutton A en continu
            //Calcul du temp passé sans avoir appuyé sur le boutton A en continu

            //Get the velocity
            Vector2 motion = new Vector2((float)Math.Cos(_mDirection), (float)Math.Sin(_mDirection));
            motion.Normalize();

            // The look-ahead distance blends the two offsets by the heading's components. With the
            // defaults, heading 0 gives 300, heading π/2 gives 250, and a diagonal gives about
            // 0.707 × (300 + 250) ≈ 389.
            _mOffset = Math.Abs(motion.X) * _mParameters.OffsetHorizontal + Math.Abs(motion.Y) * _mParameters.OffsetVertical;
            _mOffsetPosition = _mSprWave.Position + motion * _mOffset;

            _mLastSizedTime += _Dt;
            _mLastRespawnTime += _Dt;
            _mLastVibrationTime += _Dt;

            // The respawn lockout is counted in multiples of the current _Dt, so with steady
            // frames the grow input does nothing for 40 frames after a respawn.
            if ((InputManager.Singleton.IsKeyPressed(Keys.Space)||InputManager.Singleton.IsButtonPressed(PlayerIndex.One,Buttons.A))
                && _mLastRespawnTime > 40 * _Dt)
            {
                // Grows by SizeSpeed but never past SizeMax: Size 0.98 with SizeSpeed 0.05 grows
                // by 0.02 to 1.0.
                Size += Math.Min(_mParameters.SizeSpeed, _mParameters.SizeMax - Size);
                //Vibration manette
                if (_mLastSizedTime > 80 * _Dt)
                {
                    // Past 80 frames' worth of holding, rumble, drain and shake start.
                    // _mLastSizedTime keeps rising while the button is held, so the drain keeps
                    // increasing.
                    GamePad.SetVibration(PlayerIndex.One, 0, 1f);

                    // The drain per frame is the held time over LifeLoseGrowSpeed, divided by _Dt.
                    // With _Dt 16 and 1600 held, it is 1600 / 200 / 16 = 0.5 health.
                    _mHealth -= (_mLastSizedTime / _mParameters.LifeLoseGrowSpeed) / _Dt;

                    if (!_mNoised)
                    {
                        // Next(-5, 5) yields integers from -5 to 4.
                        float noiseX = _mRandom.Next(-5, 5);
                        float noiseY = _mRandom.Next(-5, 5);

                        _mOffsetNoise = new Vector2(noiseX, noiseY);
                        _mNoised = true;
                    }
                    else
                    {
                        _mOffsetNoise = -_mOffsetNoise;
                        _mNoised = false;
                    }



                }

            }
            else
            {
                
                //Diminue la taille quand on n'appuie pas
                Size -= Math.Min(_mParameters.SizeSpeed, Size - _mParameters.SizeMin);
                
                //éteindre la vibration
                if (_mLastVibrationTime > 10 * _Dt)
                {

                    GamePad.SetVibration(PlayerIndex.One, 0, 0);

                    _mLastVibrationTime = 0f;
                }

                // The step above mirrors the growth clamp, shrinking by SizeSpeed but never below
                // SizeMin. The hold time restarts only once the wave is fully shrunk, so a short
                // release keeps the drain at its level.
                if (Size == _mParameters.SizeMin)
                {
                    _mLastSizedTime = 0;
                }

                _mOffsetNoise = Vector2.Zero;

            }


            // Get the direction wanted
            float wantedDirection = _mDirection;

            // Later checks win: a held Down overrides Right, and a stick pushed past 0.25
            // overrides every key. Angles are in radians with Y pointing down, so Up is 3π/2.
            if (InputManager.Singleton.IsKeyPressed(Keys.Right))
            {
                wantedDirection = 0;
            }
            if (InputManager.Singleton.IsKeyPressed(Keys.Left))
            {
                wantedDirection = MathHelper.Pi;
            }
            if (InputManager.Singleton.IsKeyPressed(Keys.Up))
            {
                wantedDirection = MathHelper.Pi + MathHelper.PiOver2;
            }
            if (InputManager.Singleton.IsKeyPressed(Keys.Down))
            {
                wantedDirection = MathHelper.Pi / 2;
            }
            if (InputManager.Singleton.IsLeftStickUsed(PlayerIndex.One, 0.25f))
            {
                wantedDirection = InputManager.Singleton.GetLeftStickAngle(PlayerIndex.One);
            }

            // Update direction according to the speed of rotation
            UpdateDirection(wantedDirection, _mParameters.RotationSpeed * _Dt) ;

            // Compute direction vector
            motion = new Vector2((float)Math.Cos(_mDirection), (float)Math.Sin(_mDirection));
            motion.Normalize();

            // The heading above turned by at most RotationSpeed * _Dt. With the defaults, Speed
            // 0.25 and _Dt 16 move the wave 4 units per frame.
            Vector2 displacement = motion * _mParameters.Speed * _Dt;

            bool hasCollided = false;
            bool touchATraversableWall = false;

            // Normales results to deal wtih contacts
            List<NormalResult> normals = new List<NormalResult>();

            // Water
            if (CollisionsManager.Singleton.Collide(_mSprWave, _mCurrentLevel._mIdCol + WaveMeGame.FlowCollisionsIdOffset, displacement, true, false, ref normals) != null)
            {
                // Flow zones sit under the level collision id plus FlowCollisionsIdOffset, and
                // normals with id 2 mark water.
                foreach (NormalResult norm in normals)
                {
                    switch (norm.Id)
                    {
                        case 2:
                            _mInWater = true;

                            // Pushes the displacement along the flow normal and steers toward that
                            // normal.
                            UpdateFlow(_Dt, norm.Normal, ref displacement, _mParameters.FlowMotionCoef, _mParameters.FlowDirectionCoef);
                            
                            _mTimeSpecialZone += _Dt;
                            // The timer was just raised by _Dt, so for any positive _Dt this
                            // holds. The volume therefore climbs one step per water normal per
                            // frame and stops at 100.
                            if (_mTimeSpecialZone > _Dt / 2 && _mVolSpecialZone < 100)
                            {
                                _mVolSpecialZone++;
                                _mTimeSpecialZone = 0;
                            }
                            break;
                    }
                }
                

                
            }
            else
            {
                // Outside water the volume drops one step per frame, down to 0.
                _mInWater = false;

                if (_mVolSpecialZone > 0)
                {
                    _mVolSpecialZone--;
                }
                _mTimeSpecialZone = 0;
            }

            // Collide
            if (CollisionsManager.Singleton.Collide(_mSprWave, _mCurrentLevel._mIdCol, displacement, ref normals) != null)
            {
                // Normal ids pick the wall kind: 0 is solid, 1 traversable and 3 special. A bounce
                // rewrites both motion and _mDirection.
                foreach (NormalResult norm in normals)
                {
                    switch (norm.Id)
                    {
                        // Wall
                        case 0:
                            if (UpdateCollisionWall(norm.Normal, ref motion))
                            {
                                if (!hasCollided)
                                {
                                    // The first bounce adds the reflected step to the original
                                    // one, so a head-on hit cancels out: (4,0) plus (-4,0) leaves
                                    // the wave in place this frame. Later bounces in the same
                                    // frame replace the displacement with the newest reflected
                                    // step.
                                    displacement += motion * _mParameters.Speed * _Dt;

                                    hasCollided = true;
                                }
                                else
                                {
                                    displacement = motion * _mParameters.Speed * _Dt;
                                }

                                if (!_mInWater)
                                {
                                    
                                    SoundManager.Singleton._mLvl03_SoundBank.PlayCue("Play_Collision_Clean");
                                }
                                else
                                {
                                    SoundManager.Singleton._mLvl03_SoundBank.PlayCue("Play_Collision_Water");
                                }

                                _mHealth -= _mParameters.LifeLoseBound;

                                // The shock shows 20 units back along the new heading, on the side
                                // of the wall.
                                _mSprWaveChock.Position = Position - motion * 20.0f;
                                _mSprWaveChock.Restart();
                                _mSprWaveChock.Play = true;
                            }
                            break;

                        // Traversable wall
                        case 1:
                            // Bounces only while the wave is small and was not already passing
                            // through. Otherwise the touch is recorded so that the next frame also
                            // passes through.
                            if (UpdateCollisionTraversableWall(norm.Normal, ref motion))
                            {
                                if (!hasCollided)
                                {
                                    displacement += motion * _mParameters.Speed * _Dt;

                                    hasCollided = true;
                                } 
                                else
                                {
                                    displacement = motion * _mParameters.Speed * _Dt;
                                }
                                if (!_mInWater)
                                {
                                    SoundManager.Singleton._mLvl03_SoundBank.PlayCue("Play_Collision_Clean");
                                }
                                else
                                {
                                    SoundManager.Singleton._mLvl03_SoundBank.PlayCue("Play_Collision_Water");
                                }
                                _mHealth -= _mParameters.LifeLoseBound;
                                _mSprWaveChock.Position = Position - motion * 20.0f;
                                _mSprWaveChock.Restart();
                                _mSprWaveChock.Play = true;
                            }
                            else
                            {
                                touchATraversableWall = true;
                            }
                            break;


                        // Special wall
                        case 3:
                            // Special walls bounce like solid ones but play their own cue, force
                            // rumble and cost LifeLoseBoundSpecial.
                            if (UpdateCollisionWall(norm.Normal, ref motion))
                            {

                                if (!hasCollided)
                                {
                                    displacement += motion * _mParameters.Speed * _Dt;

                                    hasCollided = true;
                                }
                                else
                                {
                                    displacement = motion * _mParameters.Speed * _Dt;
                                }
                                SoundManager.Singleton._mLvl03_SoundBank.PlayCue("Play_Collision_Altered");

                                GamePad.SetVibration(PlayerIndex.One, 0, 1f);
                                _mHealth -= _mParameters.LifeLoseBoundSpecial;
                                _mSprWaveChock.Position = Position - motion * 20.0f;
                                _mSprWaveChock.Restart();
                                _mSprWaveChock.Play = true;
                            }
                            break;

                    }
                }
            }

            // Runs after the collisions, so a bounce in this frame starts its squash at once.
            UpdateDeformation(_Dt);

            // Kept for the next frame's traversable test. UpdateCheckPoint then runs before the
            // position update, so a respawn position still receives this frame's displacement and
            // noise.
            _mInATraversableWall = touchATraversableWall;


            // Death / Respawn (+ Checkpoint)
            UpdateCheckPoint();

            // Update indication
            _mIndicator.Update(_Dt, this, wantedDirection);

            // Update position
            Position += displacement;
            Position += _mOffsetNoise;

            // Update visual orientation
            Orientation = _mDirection;
            //Update trail
            int frame =(int)(_mHealth / (_mParameters.Health / ((float)_mSprWaveTrail.NbFrames - 1)));

            // Maps health to a trail frame, with lower health showing a later frame. With 21
            // frames and Health 100, each frame covers 5 health: health 100 gives current frame 0,
            // health 50 gives 10 and health 0 gives 20.
            _mSprWaveTrail._mCurrentFrame = (int)((_mSprWaveTrail.NbFrames - 1) - frame);


            _mEmitter.Position = Position;
            _mEmitter.Direction = Position - _mLastPosition;
            // Particle lifetime scales with the remaining health, so 50 health with the defaults
            // gives 1250.
            _mEmitter.LifeRange = new Vector2(_mParameters.TrailDurationMax * (_mHealth / _mParameters.Health));
            _mEmitter.Update(_Dt);


        }

        /// <summary>
        /// Steps _mDirection toward _Direction by at most _Speed along the shorter way round, and
        /// keeps the result in [0, 2π). Example: going from 0.1 toward 6.0, the way through 0 is
        /// about 0.38 against 5.9. It subtracts _Speed, and the negative result wraps to just under
        /// 2π.
        /// </summary>
        private void UpdateDirection(float _Direction, float _Speed)
        {
            if (_mDirection <= _Direction)
            {
                if (_mDirection + MathHelper.TwoPi - _Direction >= _Direction - _mDirection)
                {
                    _mDirection += Math.Min(_Direction - _mDirection, _Speed);
                }
                else
                {
                    _mDirection -= _Speed;
                }

            }
            else
            {
                if (_Direction + MathHelper.TwoPi - _mDirection >= _mDirection - _Direction)
                {
                    _mDirection -= Math.Min(_mDirection - _Direction, _Speed);
                }
                else
                {
                    _mDirection += _Speed;
                }


            }


            // % keeps the sign of a negative angle, which is why the correction below is needed.
            _mDirection %= MathHelper.TwoPi;

            //Corrige l'angle pour évitter des bug
            if (_mDirection < 0)
            {
                _mDirection = MathHelper.TwoPi + _mDirection;
            }
        }

        private bool UpdateCollisionWall(Vector2 _Normal, ref Vector2 _Motion)
        {
            // Every contact shrinks the wave, even when the test below finds it moving away from
            // the wall.
            Size -= Math.Min(_mParameters.SizeSpeed, Size - _mParameters.SizeMin);

            // Since the normal points outside the camera view, if the dot product is >= it means we don't collide
            if (Vector2.Dot(_Normal, _Motion) >= 0)
            {
                return false;
            }

            _mBounceCounter++;

            // Bounce using reflect
            _Motion = Vector2.Reflect(_Motion, _Normal);
            _Motion.Normalize();

            // Update mDirection
            _mDirection = (float)Math.Acos(_Motion.X);
            // Acos of the unit vector's X gives an angle from 0 to π, and a negative Y mirrors it
            // into the range π to 2π.
            if (_Motion.Y < 0)
            {
                _mDirection = MathHelper.TwoPi - _mDirection;
            }

            // Starts the squash that UpdateDeformation plays.
            _mDeformationTime = 0;

            return true;
        }

        private bool UpdateCollisionTraversableWall(Vector2 _Normal, ref Vector2 _Motion)
        {
            // Short-circuit: UpdateCollisionWall, and with it the shrink and the bounce, runs only
            // when the wave is under SizeTraversable and was not inside a traversable wall last
            // frame.
            return (Size < _mParameters.SizeTraversable && !_mInATraversableWall && UpdateCollisionWall(_Normal, ref _Motion));
        }

        private void UpdateFlow(float _Dt, Vector2 _Normal, ref Vector2 _Displacement, float _FlowMotionCoef, float _FlowDirectionCoef)
        {
            _Displacement = _Displacement + _Normal * _mParameters.Speed * _FlowMotionCoef * _Dt;

            // Update mDirection
            float wantedDirection = 0;
            // Turns the flow normal into an angle the same way UpdateCollisionWall does. With
            // FlowDirectionCoef left at its default 0, the wave does not turn toward it.
            if (_Normal.Y >= 0)
            {
                wantedDirection = (float)Math.Acos(_Normal.X);
            }
            else
            {
                wantedDirection = MathHelper.TwoPi - (float)Math.Acos(_Normal.X);
            }

            UpdateDirection(wantedDirection, _mParameters.RotationSpeed * _FlowDirectionCoef * _Dt);
        }

        private void UpdateCheckPoint()
        {
            // Check for checkpoints
            BoundingVolume BV = CollisionsManager.Singleton.Collide(_mSprWave, 2);

            // Foreach Checkpoint
            foreach (CheckPoint checkPoint in _mCurrentLevel.GetCheckList())
            {
                // The wave's hit in collision group 2 is matched against each checkpoint's block.
                // Only a higher _mId counts, so the wave never falls back to an earlier
                // checkpoint.
                if (BV == checkPoint._mCheckBlock.BVolume && checkPoint._mId > _mCurrentCheckPoint._mId)
                {
                    if (checkPoint._mEndLevel)
                    {
                        _mCurrentLevel._mGame.SetNextLevel();
                    }
                    else
                    {
                        // Health on arrival becomes a candidate respawn value.
                        _mLastHealthCheckpoint = _mHealth;
                        _mCurrentCheckPoint = checkPoint;
                    }
                }
            }

            // Death
            if (_mHealth < 0)
            {
                // Position and diretion update
                Position = _mCurrentCheckPoint._mCheckBlock.Position;
                // Only negative health respawns; exactly zero is still alive.
                Direction = _mCurrentCheckPoint._mDirExit;

                // Life management
                if (_mLastHealthCheckpoint > _mCurrentCheckPoint._mHealthRespawn)
                {
                    // Respawn health is the larger of the health saved at the checkpoint and the
                    // checkpoint's own respawn value.
                    _mHealth = _mLastHealthCheckpoint;
                }
                else
                {
                    _mHealth = _mCurrentCheckPoint._mHealthRespawn;
                }
                Size = _mParameters.SizeMin;

                // Respawn simulation time + repositionning cameara (avoiding longer distance)
                _mLastRespawnTime = 0;
                // Clearing _mLastRespawnTime just before this restarts the growth lockout checked
                // in Update.
                _mCurrentLevel._mCamera.Position = _mCurrentCheckPoint._mCheckBlock.Position;
            }
        }
            
        /// <summary>
        /// Plays a squash over DeformationTime after each bounce. Scale goes from Size toward Size
        /// × (1 + Deformation) on each axis during the first half and back during the second. With
        /// the defaults, X stays at Size while Y reaches 0.6 × Size at 150, for example 0.8 × Size
        /// at 75.
        /// </summary>
        private void UpdateDeformation(float _Dt)
        {
            // Sprite deformation
            _mDeformationTime += _Dt;
            if (_mDeformationTime > _mParameters.DeformationTime)
            {
                // Undoing the increment parks the timer instead of letting it grow without bound,
                // and Size then governs the scale again.
                _mDeformationTime -= _Dt;
                return;
            }

            // Deformation
            if (_mDeformationTime <= _mParameters.DeformationHalfTime)
            {
                float coeff = _mDeformationTime / _mParameters.DeformationHalfTime;
                _mSprWave.Scale = new Vector2(MathHelper.Lerp(Size, Size + _mParameters.DeformationX * Size, coeff), MathHelper.Lerp(Size, Size + _mParameters.DeformationY * Size, coeff));
            }
            else
            {
                float coeff = (_mDeformationTime - _mParameters.DeformationHalfTime) / _mParameters.DeformationHalfTime;
                _mSprWave.Scale = new Vector2(MathHelper.Lerp(Size + _mParameters.DeformationX * Size, Size, coeff), MathHelper.Lerp(Size + _mParameters.DeformationY * Size, Size, coeff));
            }
        }
    }



    /// <summary>
    /// Tunable values read by Wave; the time values share the units of the _Dt passed to Update.
    /// FlowDirectionCoef and DeformationX default to 0.
    /// </summary>
    public class WaveParameters
    {
        public float Speed = 0.25f;
        public float Health = 100f;
        public float RotationSpeed = 0.0005f;
        public float SizeMin = 0.3f;
        public float SizeMax = 1.0f;
        public float SizeSpeed = 0.05f;
        public float SizeTraversable = 0.5f;
        public float OffsetVertical = 250f;
        public float OffsetHorizontal = 300f;
        public float OffsetTrail = -75f;
        public float LifeLoseBound = 2.0f;
        public float LifeLoseGrowSpeed = 200f;
        public float LifeLoseBoundSpecial = 5.0f;
        public float FlowMotionCoef = 0.7f;
        public float FlowDirectionCoef;
        /// <summary>
        /// UpdateDeformation divides by DeformationHalfTime in both halves, so the squash ends back
        /// at Size only when this is twice DeformationHalfTime.
        /// </summary>
        public float DeformationTime = 300;
        public float DeformationHalfTime = 150;
        public float DeformationX;
        public float DeformationY = -0.4f;
        public float TrailDurationMax = 2500f;
    }
}
