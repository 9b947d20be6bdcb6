/*
 * Builds and runs one stage: the constructor reserves a scene, and Init then fills that scene with
 * animated lights, neon signs, checkpoints, the player wave, a tiled terrain with normal maps, a
 * patch of animated flow tiles and five looping sound cues. Every sprite and the camera belong to
 * the scene id in _mScene, so Dispose can drop the whole stage with a single ClearScene call. Each
 * frame, Update advances the wave, points the camera at it and sends health, size and special-zone
 * values to the audio engine as global variables. Draw moves the wave trail relative to the camera
 * before drawing the scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    class Level2 : Level
    {

        #region Constantes

        /// <summary>
        /// Tuning values copied one by one into WaveParameters in Init; they have no other effect
        /// here.
        /// </summary>
        public const float NORMAL_SPEED = 0.25f;

        public const float HEALTH = 100f;

        public const float ROTATION_SPEED = 0.0005f;

        /// <summary>
        /// The sizes are ordered SIZE_MIN 0.4 &lt; SIZE_TRAVERSABLE 0.5 &lt; SIZE_MAX 1, so the
        /// traversable size lies inside the range the wave can reach.
        /// </summary>
        public const float SIZE_MIN = 0.4f;
        public const float SIZE_MAX = 1f;
        public const float SIZE_SPEED = 0.05f;
        public const float SIZE_TRAVERSABLE = 0.5f;

        public const float OFFSET_VERTICAL = 200f;
        public const float OFFSET_HORIZONTAL = 300f;
        public const float OFFSET_TRAIL = -75f;

        public const float LIFE_LOSE_BOUND = 2f;
        public const float LIFE_LOSE_GROW_SPEED = 200f;
        public const float LIFE_LOSE_BOUND_SPECIAL = 5f;

        public const float FLOW_MOTION_COEF = 0.2f;
        public const float FLOW_DIRECTION_COEF = 1.8f;

        public const float DEFORMATION_TIME = 400f;
        /// <summary>
        /// Kept at exactly half of DEFORMATION_TIME (200 of 400); change the two together.
        /// </summary>
        public const float DEFORMATION_HALFTIME = 200f;
        public const float DEFORMATION_X = -0.2f;
        public const float DEFORMATION_Y = -0.4f;

        #endregion

        #region Fields

        /// <summary>
        /// Id returned by CreateScene; Init, Draw and Dispose must all use this same id.
        /// </summary>
        private uint _mScene;

        private Wave _mWave;

        /// <summary>
        /// Cues are created and started in Init, so Reset and Dispose assume Init has already run.
        /// </summary>
        Cue _mAmbiance_General;
        Cue _mAmbiance_LayerSpec;
        Cue _mAmbiance_Bad;
        Cue _mAmbiance_Modif;
        Cue _mAmbiance_Wind;
        
        #endregion


        public Level2(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            // The scene is created here rather than in Init, so it already exists before any
            // content is loaded into it.
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mLevelType = Level.Level_Type.LEVEL_2;
            _mLoadingLevel = new Level2_Transition(_Game, _Content);
        }


        public override void Init()
        {
            // Terrain tiles get this collision id and flow tiles the next one, which keeps the two
            // kinds of bounding box apart.
            _mIdCol = 4;

            Sprite _lSpr;
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light1_anim", _mContent, _mScene, 19, 10f);
            _lSpr.Loop = true;
            _lSpr.Position = new Vector2(4158, 2674);
            // Centering the origin makes Position the middle of the light; the neon sprites below
            // leave the origin alone, so their Position is not their center.
            _lSpr.Origin = new Vector2(_lSpr.Width/2f, _lSpr.Height/2f);
            _lSpr.Depth = 0.1f;
            
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light1_anim", _mContent, _mScene, 19, 10f);
            _lSpr.Loop = true;
            _lSpr.Position = new Vector2(4856, 3441);
            _lSpr.Origin = new Vector2(_lSpr.Width/2f, _lSpr.Height/2f);
            _lSpr.Depth = 0.1f;
            
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light1_anim", _mContent, _mScene, 19, 10f);
            _lSpr.Loop = true;
            _lSpr.Position = new Vector2(1543, 2086);
            _lSpr.Origin = new Vector2(_lSpr.Width/2f, _lSpr.Height/2f);
            _lSpr.Depth = 0.1f;
            
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light2_anim", _mContent, _mScene, 17, 10f);
            _lSpr.Loop = true;
            _lSpr.Position = new Vector2(1472, 1112);
            _lSpr.Origin = new Vector2(_lSpr.Width/2f, _lSpr.Height/2f);
            _lSpr.Depth = 0.1f;
            
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light2_anim", _mContent, _mScene, 17, 10f);
            _lSpr.Loop = true;
            // 1.57 is about pi/2, so this light is turned a quarter turn from the unrotated ones.
            _lSpr.Orientation = 1.57f;
            _lSpr.Position = new Vector2(1679, 4064);
            _lSpr.Origin = new Vector2(_lSpr.Width / 2f, _lSpr.Height / 2f);
            _lSpr.Depth = 0.1f;
            
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light2_anim", _mContent, _mScene, 17, 10f);
            _lSpr.Loop = true;
            _lSpr.Orientation = 1.57f;
            _lSpr.Position = new Vector2(3401, 2153);
            _lSpr.Origin = new Vector2(_lSpr.Width / 2f, _lSpr.Height / 2f);
            _lSpr.Depth = 0.1f;
            
            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light2_anim", _mContent, _mScene, 17, 10f);
            _lSpr.Loop = true;
            _lSpr.Position = new Vector2(1847, 4970);
            _lSpr.Origin = new Vector2(_lSpr.Width/2f, _lSpr.Height/2f);
            _lSpr.Depth = 0.1f;

            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Decor/Light2_anim", _mContent, _mScene, 17, 10f);
            _lSpr.Loop = true;
            _lSpr.Position = new Vector2(2853, 5883);
            _lSpr.Origin = new Vector2(_lSpr.Width/2f, _lSpr.Height/2f);
            _lSpr.Depth = 0.1f;

            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Level_2/Neon_01", _mContent, _mScene);
            _lSpr.Position = new Vector2(1148, 814);
            _lSpr.Depth = 0.1f;

            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Level_2/Neon_01", _mContent, _mScene);
            _lSpr.Position = new Vector2(1436, 814);
            _lSpr.Depth = 0.1f;

            _lSpr = SceneManager.Singleton.GetNewSprite(
                "Graphics/Sprites/Level_2/Neon_01", _mContent, _mScene);
            _lSpr.Position = new Vector2(1001, 1044);
            _lSpr.Depth = 0.1f;

            _mCamera = SceneManager.Singleton.GetNewCamera(_mScene);
            // The last two arguments are 0.5, so the camera is set up around the middle of a
            // full-screen viewport.
            _mCamera.SetViewportParam(0f, 0f, 1f, 1f, 0.5f, 0.5f);
            _mCamera.Speed = 2.0f;

            // Set up check points
            CheckPoint _lCheckPoint = new CheckPoint();
            // The first checkpoint sits at (1050, 890), next to the wave start (1045, 900), and
            // takes HEALTH as its last argument; later checkpoints pass 75 and 45.
            _lCheckPoint.Init("Graphics/Sprites/CheckPoint/CheckPoint", _mContent,
                _mScene, new Vector2(1050, 890), 0.0f, HEALTH);
            _lCheckPoint._mAnim.Visible = false;
            _mCheckList.Add( _lCheckPoint );

            _lCheckPoint = new CheckPoint();
            _lCheckPoint.Init("Graphics/Sprites/CheckPoint/CheckPoint", _mContent,
                _mScene, new Vector2(3177, 2584), 3.14f, 75f);
            _mCheckList.Add( _lCheckPoint );

            _lCheckPoint = new CheckPoint();
            _lCheckPoint.Init("Graphics/Sprites/CheckPoint/CheckPoint", _mContent,
                _mScene, new Vector2(4484, 4425), 3.14f, 45f);
            _mCheckList.Add( _lCheckPoint );

            _lCheckPoint = new CheckPoint();
            _lCheckPoint.Init("Graphics/Sprites/CheckPoint/CheckPoint", _mContent,
                _mScene, new Vector2(3332, 5842), 3.14f, 45f);
            // Only this last checkpoint is flagged as the end of the level, and like the starting
            // one its animation is hidden.
            _lCheckPoint._mEndLevel = true;
            _lCheckPoint._mAnim.Visible = false;
            _mCheckList.Add( _lCheckPoint );

            // Set up wave with parameters
            WaveParameters _lParam = new WaveParameters();
            _lParam.Speed = NORMAL_SPEED;
            _lParam.Health = HEALTH;
            _lParam.RotationSpeed = ROTATION_SPEED;
            _lParam.SizeMin = SIZE_MIN;
            _lParam.SizeMax = SIZE_MAX;
            _lParam.SizeSpeed = SIZE_SPEED;
            _lParam.SizeTraversable = SIZE_TRAVERSABLE;
            _lParam.OffsetVertical = OFFSET_VERTICAL;
            _lParam.OffsetHorizontal = OFFSET_HORIZONTAL;
            _lParam.OffsetTrail = OFFSET_TRAIL;
            _lParam.LifeLoseBound = LIFE_LOSE_BOUND;
            _lParam.LifeLoseGrowSpeed = LIFE_LOSE_GROW_SPEED;
            _lParam.LifeLoseBoundSpecial = LIFE_LOSE_BOUND_SPECIAL;
            _lParam.FlowMotionCoef = FLOW_MOTION_COEF;
            _lParam.FlowDirectionCoef = FLOW_DIRECTION_COEF;
            _lParam.DeformationTime = DEFORMATION_TIME;
            _lParam.DeformationHalfTime = DEFORMATION_HALFTIME;
            _lParam.DeformationX = DEFORMATION_X;
            _lParam.DeformationY = DEFORMATION_Y;

            _mWave = new Wave();
            // The wave gets a reference to this level as well as the parameters, so it is tied to
            // this level instance.
            _mWave.Init(_mContent, _mScene, new Vector2(1045, 900), this, _lParam);

            // Set up camera state
            _mCamera.Position = _mWave.Position;
            _mCamera.Zoom = new Vector2(1.1f,1.1f);

            #region Setting terrain

            // Load the terrain
            int _lRowL1 = 20;
            int _lColL1 = 26;
            Vector2 _lDimSpriteL1 = new Vector2(256, 256);
            string _lPathToDiffuseMapL1 = "Graphics/Sprites/Level_2/Map/Lvl_2_Diffuse_";
            string _lPathToNormalMapL1 = "Graphics/Sprites/Level_2/Map/Lvl_2_Normal_";

            int _lIteratorSpriteL1 = 1;

            // The outer loop walks columns, which set Y, and the inner loop walks rows, which set
            // X, so tiles are numbered row by row. For example, column 2, row 1 loads texture 21
            // and places it at (0, 256). In total 26 × 20 = 520 numbered texture pairs must exist.
            for (int _lColIteratorL1 = 1;
                 _lColIteratorL1 < _lColL1 + 1;
                 _lColIteratorL1++)
            {
                for (int _lRowIteratorL1 = 1;
                     _lRowIteratorL1 < _lRowL1 + 1;
                     _lRowIteratorL1++)
                {
                    _lSpr = SceneManager.Singleton.GetNewSprite(
                        _lPathToDiffuseMapL1 + _lIteratorSpriteL1, _mContent, _mScene);
                    // Diffuse and normal maps share the same index, so every diffuse tile needs a
                    // matching normal tile.
                    _lSpr.SetNormalMap(_lPathToNormalMapL1 + _lIteratorSpriteL1, _mContent);

                    // setting position
                    _lSpr.Position = new Vector2(
                        (_lRowIteratorL1 - 1) * _lDimSpriteL1.X,
                        (_lColIteratorL1 - 1) * _lDimSpriteL1.Y);
                    // Depth 0.8 puts the terrain behind the flow tiles (0.7) and the decor (0.1).
                    _lSpr.Depth = 0.8f;

                    _lSpr.SetBoundingBox(_mIdCol);
                    _lSpr.Scale = new Vector2(2, 2);
                    
                    ++_lIteratorSpriteL1;
                }
            }
            #endregion

            #region Flows

            #region Flow Zone 1

            // Every flow tile is offset from this corner, so moving the zone only needs this one
            // value.
            Vector2 _lFlowOrigPos = new Vector2(1022, 4436);
            #endregion

            // Load the flow tiles

            _lIteratorSpriteL1 = 1;
            // The same loop variables are reused for an 8-wide, 7-tall block of 56 animated tiles.
            // The last one, texture 56, lands at (7·256, 6·256) + (1022, 4436) = (2814, 5972).
            _lRowL1 = 8;
            _lColL1 = 7;
            _lDimSpriteL1 = new Vector2(256, 256);
            _lPathToDiffuseMapL1 = "Graphics/Sprites/Level_2/Flow/Lvl_2_Flow_Diffuse_";
            _lPathToNormalMapL1 = "Graphics/Sprites/Level_2/Flow/Lvl_2_Flow_Normal_";
            uint _lIdAnim = 21;
            float _lSpeedAnim = 2;

            for (int _lColIteratorL1 = 1;
                 _lColIteratorL1 < _lColL1 + 1;
                 _lColIteratorL1++)
            {
                for (int _lRowIteratorL1 = 1;
                     _lRowIteratorL1 < _lRowL1 + 1;
                     _lRowIteratorL1++)
                {
                    _lSpr = SceneManager.Singleton.GetNewSprite(
                        _lPathToDiffuseMapL1 + _lIteratorSpriteL1, _mContent,
                    _mScene, _lIdAnim, _lSpeedAnim);
                    _lSpr.SetNormalMap(_lPathToNormalMapL1 + _lIteratorSpriteL1,
                                     _mContent);

                    // setting position
                    _lSpr.Position = new Vector2(
                        (_lRowIteratorL1 - 1) * _lDimSpriteL1.X,
                        (_lColIteratorL1 - 1) * _lDimSpriteL1.Y) + _lFlowOrigPos;
                        _lSpr.Loop = true;
                    _lSpr.Depth = 0.7f;

                    // The flow tiles use a separate collision id, so the wave can tell the current
                    // zone apart from ordinary terrain.
                    _lSpr.SetBoundingBox(_mIdCol + WaveMeGame.FlowCollisionsIdOffset);
                    _lSpr.Scale = new Vector2(2, 2);

                    ++_lIteratorSpriteL1;
                }
            }

            #endregion

            // All five cues come from the _mLvl03_SoundBank and start at once. Their mix is then
            // driven by the global variables that Update sets each frame.
            _mAmbiance_General = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_General");
            _mAmbiance_General.Play();
            _mAmbiance_LayerSpec = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Lvl02_LayerSpec");
            _mAmbiance_LayerSpec.Play();
            _mAmbiance_Bad = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Bad");
            _mAmbiance_Bad.Play();
            _mAmbiance_Modif = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Modif_Onde");
            _mAmbiance_Modif.Play();
            _mAmbiance_Wind = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Layer_Wind");
            _mAmbiance_Wind.Play();
            
        }

        /// <summary>
        /// Resumes the five cues that Dispose pauses, then resets the wave. This relies on
        /// Init having created the cues.
        /// </summary>
        public override void Reset()
        {
            _mAmbiance_General.Resume();
            _mAmbiance_LayerSpec.Resume();
            _mAmbiance_Bad.Resume();
            _mAmbiance_Modif.Resume();
            _mAmbiance_Wind.Resume();

            _mWave.Reset();
        }
        
        /// <summary>
        /// The cues are paused rather than disposed, and the scene is cleared, which removes every
        /// sprite and the camera that Init added to it.
        /// </summary>
        public override void Dispose()
        {
            _mAmbiance_General.Pause();
            _mAmbiance_LayerSpec.Pause();
            _mAmbiance_Bad.Pause();
            _mAmbiance_Modif.Pause();
            _mAmbiance_Wind.Pause();

            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            // The wave must be updated before the camera focus is read, so the camera follows this
            // frame's position and not last frame's.
            _mWave.Update(_Dt);
            _mCamera.Focus = _mWave.GetOffsetPosition();

            // The value sent is the damage taken, not the remaining health: with 75 health left,
            // "Life" is 100 − 75 = 25.
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Life", HEALTH - _mWave._mHealth);

            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Wave", _mWave.Size);

            // _mVolSpecialZone feeds the "Wind" variable, which ties the wind layer to the wave's
            // special-zone state.
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Wind", _mWave._mVolSpecialZone);
        }

        public override void Draw(SpriteBatch _SprBatch,
            GraphicsDeviceManager _GraphicsManager)
        {
            // The trail is placed again every frame from the camera position, so it stays fixed on
            // screen. With the camera at (1045, 900), the trail lands at (1045 − 510, 900 − 300) =
            // (535, 600); OFFSET_HORIZONTAL is used here as the Y offset.
            _mWave._mSprWaveTrail.Position = _mCamera.Position;
            _mWave._mSprWaveTrail.Position -= new Vector2(510,OFFSET_HORIZONTAL);

            // The trail has to be placed before this call, or it would be drawn at last frame's
            // position.
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }
        
    }
}
