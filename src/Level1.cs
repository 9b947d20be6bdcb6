/*
 * Builds and runs the first level inside a scene of its own. Init places looping rain and decor
 * animations, the camera, four checkpoints, the player's Wave, map tiles picked by a loader
 * texture, a grid of animated flow tiles in their own collision group, two backgrounds and five
 * looping sound cues. Update advances the Wave, aims the camera at it and feeds its state to the
 * audio engine; Draw moves the trail and backgrounds with the camera, then draws the scene. Init
 * must run before the other overrides, since it creates the camera, Wave and cues they use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Wave_me
{
    class Level1 : Level
    {

        /// <summary>
        /// Tuning values are copied one for one into WaveParameters in Init; HEALTH also gives the
        /// first checkpoint's respawn health and is the base of the Life audio variable in Update.
        /// </summary>
        public const float NORMAL_SPEED = 0.25f;
        public const float HEALTH = 100;

        public const float ROTATION_SPEED = 0.0005f;

        public const float SIZE_MIN = 0.4f;
        public const float SIZE_MAX = 1;
        public const float SIZE_SPEED = 0.05f;
        public const float SIZE_TRAVERSABLE = 0.5f;

        /// <summary>
        /// OFFSET_HORIZONTAL is also subtracted from the trail's Y position in Draw, so changing it
        /// moves the trail as well as changing what the Wave receives.
        /// </summary>
        public const float OFFSET_VERTICAL = 250;
        public const float OFFSET_HORIZONTAL = 300;
        public const float OFFSET_TRAIL = -75;
        public const float LIFE_LOSE_BOUND = 2;
        public const float LIFE_LOSE_GROW_SPEED = 200;

        public const float LIFE_LOSE_BOUND_SPECIAL = 5;

        public const float FLOW_MOTION_COEF = 0.2f;
        public const float FLOW_DIRECTION_COEF = 1.8f;

        /// <summary>
        /// The half time is not derived: 200 is half of 400 only because both are written out, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public const float DEFORMATION_TIME = 400;
        public const float DEFORMATION_HALFTIME = 200;

        public const float DEFORMATION_X = -0.2f;
        public const float DEFORMATION_Y = -0.4f;

        /// <summary>
        /// Draw multiplies the camera position by these factors to place the two backgrounds.
        /// </summary>
        public const float PARALLAX1 = 0.4f;
        public const float PARALLAX2 = 0.45f;



        /// <summary>
        /// Id of the scene created in the constructor; every sprite, camera and background of this
        /// level is created in it, and Dispose clears it.
        /// </summary>
        uint _mScene;

        Wave _mWave;

        /// <summary>
        /// Cues started in Init; Reset resumes and Dispose pauses all five, and none of them is
        /// stopped here.
        /// </summary>
        Cue _mAmbiance_General;
        Cue _mAmbiance_LayerSpec;
        Cue _mAmbiance_Bad;
        Cue _mAmbiance_Modif;
        Cue _mAmbiance_Wind;

        #region Decor parallax
         Background _mBg1;
         Background _mBg2;
        #endregion

        /// <summary>
        /// Only creates the scene and the transition level; content is loaded later by Init.
        /// </summary>
        public Level1(WaveMeGame _Game, ContentManager _Content)
            :
            base(_Game, _Content)
        {

            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;

            _mLevelType = Level_Type.LEVEL_1;

            _mLoadingLevel = new Level1_Transition(_Game, _Content);

        }
        public override void Init()
        {


            // Collision id of the map tiles; flow tiles use this plus
            // WaveMeGame.FlowCollisionsIdOffset, so the two sets fall in separate groups.
            _mIdCol = 3;

            #region Rain

            Sprite _SprRain;


            // Added to every rain and decor position below, so moving all of them together only
            // needs this one vector.
            Vector2 rainoffset = new Vector2(39, -485);


            // Same setup for each drop: looping, centered on Position through its origin, at depth
            // 0.1; only the position and the last GetNewSprite argument differ between drops.
            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9 , 6 );
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(1504.5f, 10362.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;

            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 3);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(1690.5f, 10362.5f)+rainoffset ;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;


            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 8);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(1783.5f, 10362.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;


            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 4);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(1462.5f, 10029.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;


            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 7);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(1326.5f, 10029.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;


            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 7);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(3199.5f, 6506.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;


            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 3);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(3807.5f, 6762.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;

            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 8);
            _SprRain.Loop = true;
            _SprRain.Position =new Vector2(670.5f, 13352.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;

            _SprRain = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 4);
            _SprRain.Loop = true;
            _SprRain.Position = new Vector2(964.5f, 13352.5f) + rainoffset;
            _SprRain.Origin = new Vector2(_SprRain.Width / 2, _SprRain.Height / 2);
            _SprRain.Depth = 0.1f;
            #endregion

            #region Decor blood
            // Decor animations follow the same pattern as the rain and are also shifted by
            // rainoffset.
            Sprite _SprDecor;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim" , _mContent, _mScene, 37, 11);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(12310, 10185) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 6);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(33426, 6142) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 10);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(1282, 9686) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 8);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(2517, 8355)+ rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 10);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(4003, 7801) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 10);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(3248, 6148) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 10);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(4177, 3865) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot3_anim", _mContent, _mScene, 21, 10);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(1613.5f, 10746.5f) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/veine01_anim", _mContent, _mScene, 20, 10);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(1428.5f, 11471f) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/veine01_anim", _mContent, _mScene, 20, 8);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(1808.5f, 10029f) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/veine01_anim", _mContent, _mScene, 20, 9);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(3776.5f, 6295f) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;

            _SprDecor = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/veine01_anim", _mContent, _mScene, 20, 7);
            _SprDecor.Loop = true;
            _SprDecor.Position = new Vector2(2990.5f, 4053f) + rainoffset;
            _SprDecor.Origin = new Vector2(_SprDecor.Width / 2, _SprDecor.Height / 2);
            _SprDecor.Depth = 0.1f;
            #endregion


            #region CameraSet

            // The camera must exist before the Wave section, which sets its position and zoom.
            _mCamera = SceneManager.Singleton.GetNewCamera(_mScene);
            _mCamera.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            _mCamera.Speed =2;
            #endregion
            #region Check
            // Added to _mCheckList in this order; each _mId comes from CheckPoint's shared
            // counter, so it reflects every checkpoint created before, not only those of this
            // level.
            CheckPoint _Check;
            _Check = new CheckPoint();
            // Start checkpoint: same position and direction as the Wave below, full HEALTH, and
            // its animation hidden.
            _Check.Init("Graphics/Sprites/CheckPoint/CheckPoint02", _mContent, _mScene, new Vector2(270, 17242), 4.72f, HEALTH);
            _Check._mAnim.Visible = false;
            _mCheckList.Add(_Check);

            _Check = new CheckPoint();//Check point 1
            // Later checkpoints pass lower respawn health: 70 here and 40 for the next two.
            _Check.Init("Graphics/Sprites/CheckPoint/CheckPoint02", _mContent, _mScene, new Vector2(995, 8875), 4.72f, 70);
            _mCheckList.Add(_Check);

            _Check = new CheckPoint();//Check point 2
            _Check.Init("Graphics/Sprites/CheckPoint/CheckPoint02", _mContent, _mScene, new Vector2(2896, 5552), 4.72f, 40);
            _mCheckList.Add(_Check);



            // The last checkpoint uses a different sprite, is flagged _mEndLevel and hides its
            // animation.
            _Check = new CheckPoint();//Check point 3
            _Check.Init("Graphics/Sprites/CheckPoint/CheckPoint03", _mContent, _mScene, new Vector2(4900, 1119), 4.72f, 40);
            _Check._mEndLevel = true;
            _Check._mAnim.Visible = false;
            _mCheckList.Add(_Check);
            #endregion

            #region Wave Init

            // Every field is filled from the constants at the top of the class.
            WaveParameters _Params = new WaveParameters();
            _Params.Speed = NORMAL_SPEED;
            _Params.Health = HEALTH;

            _Params.RotationSpeed = ROTATION_SPEED;

            _Params.SizeMin = SIZE_MIN;
            _Params.SizeMax = SIZE_MAX;
            _Params.SizeSpeed = SIZE_SPEED;
            _Params.SizeTraversable = SIZE_TRAVERSABLE;

            _Params.OffsetVertical = OFFSET_VERTICAL;
            _Params.OffsetHorizontal = OFFSET_HORIZONTAL;
            _Params.OffsetTrail = OFFSET_TRAIL;

            _Params.LifeLoseBound = LIFE_LOSE_BOUND;
            _Params.LifeLoseGrowSpeed = LIFE_LOSE_GROW_SPEED;

            _Params.LifeLoseBoundSpecial = LIFE_LOSE_BOUND_SPECIAL;

            _Params.FlowMotionCoef = FLOW_MOTION_COEF;
            _Params.FlowDirectionCoef = FLOW_DIRECTION_COEF;

            _Params.DeformationTime = DEFORMATION_TIME;
            _Params.DeformationHalfTime = DEFORMATION_HALFTIME;

            _Params.DeformationX = DEFORMATION_X;
            _Params.DeformationY = DEFORMATION_Y;

            _mWave = new Wave();

            // Starts at the first checkpoint's position with that checkpoint's exit direction, and
            // the camera starts on the Wave before any Update moves its focus.
            _mWave.Init(_mContent, _mScene, new Vector2(270, 17242), this, _Params);
            _mWave.Direction = 4.72f;
            _mCamera.Position = _mWave.Position;
            _mCamera.Zoom = new Vector2(1.1f);

            #endregion

            #region Map Load

            // One loader pixel per map tile: a non-zero red channel means the tile exists.
            Texture2D _MapTexture = _mContent.Load<Texture2D>("Graphics/Sprites/Level_1/Map/Level_1_Loader");
            // The lookup below reads rows of 22 pixels, so the loader texture must be 22 wide and
            // hold at least 22 * 69 pixels, or tiles come from the wrong cells.
            Color[] _Color = new Color[_MapTexture.Width * _MapTexture.Height];
            _MapTexture.GetData<Color>(_Color);
            int _Width = 22;
            int _Height = 69;
            Vector2 _SpriteSize = new Vector2(256f, 256f);

            string Diffuse_Name = "Graphics/Sprites/Level_1/Map/Level_1_Diffuse_";
            string Normal_Name = "Graphics/Sprites/Level_1/Map/Level_1_Normal_";
            int _Id = 0;
            Sprite _SprMap;
            for (int h = 0; h < _Height; h++)
            {
                for (int w = 0; w < _Width; w++)
                {
                    if (_Color[w + h * _Width].R != 0)
                    {
                        // Tile names are the row-major cell index plus one: w = 3, h = 2 gives 3 +
                        // 2 * 22 + 1 = 48, loading Level_1_Diffuse_48 and Level_1_Normal_48.
                        _Id = w + h * _Width+1;
                        _SprMap = SceneManager.Singleton.GetNewSprite(Diffuse_Name + _Id, _mContent, _mScene);
                        _SprMap.SetNormalMap(Normal_Name + _Id, _mContent);
                        // Tiles sit on a 256-unit grid from the origin and are scaled by 2; each
                        // gets a bounding box in the map collision group.
                        _SprMap.Position = new Vector2(w * _SpriteSize.X, h * _SpriteSize.Y);
                        _SprMap.Depth = 0.8f;
                        _SprMap.SetBoundingBox(_mIdCol);

                        _SprMap.Scale = new Vector2(2);

                        _Id++;
                    }
                }
            }
            #endregion
            #region Flow Load

           // Flow tiles cover a full 6 by 11 grid with no loader mask, shifted by this offset and
           // numbered 1 to 66 row by row through _Id.
           Vector2 _OffSetFlow = new Vector2(3776,43);
            _Id = 1;
            _Width = 6;
            _Height = 11;


            _SpriteSize = new Vector2(256f, 256f);

            Diffuse_Name = "Graphics/Sprites/Level_1/Flow/Lvl_1_Flow_Diffuse_";
            Normal_Name = "Graphics/Sprites/Level_1/Flow/Lvl_1_Flow_Normal_";

            uint _FlowFrame = 26;
            float _FlowDirection = FLOW_DIRECTION_COEF;

           
            // The loops run from 1, hence the minus 1 in the position: h = 2, w = 3 gives _Id 9 at
            // (512, 256) plus the offset, that is (4288, 299).
            for (int h = 1; h < _Height+1; h++)
            {
                for (int w = 1; w < _Width+1; w++)
                {
                        // _FlowFrame and _FlowDirection, which holds FLOW_DIRECTION_COEF, are
                        // passed as the last two GetNewSprite arguments; each flow tile loops and
                        // joins the flow collision group.
                        _SprMap = SceneManager.Singleton.GetNewSprite(Diffuse_Name + _Id.ToString(), _mContent, _mScene, _FlowFrame, _FlowDirection);
                        _SprMap.SetNormalMap(Normal_Name + _Id.ToString(), _mContent);
                        _SprMap.Position = new Vector2((w - 1) * _SpriteSize.X, (h - 1) * _SpriteSize.Y) + _OffSetFlow;
                        _SprMap.Loop = true;
                        _SprMap.Depth = 0.7f;
                        _SprMap.SetBoundingBox(_mIdCol + WaveMeGame.FlowCollisionsIdOffset);
                        _SprMap.Scale = new Vector2(2);

                        _Id++;
                    
                }
            }

           
            #endregion

            #region background

            // Backgrounds are scaled by 2 and repositioned from the camera in every Draw; Bg1 gets
            // depth 0.9 and Bg2 0.8, the same depth as the map tiles.
            _mBg1 = SceneManager.Singleton.GetNewBackground("Graphics/Sprites/Level_1/Level_1_Bg_1", _mContent, _mScene);
            _mBg1.Scale = new Vector2(2, 2);
            _mBg1.Depth = 0.9f;

            _mBg2 = SceneManager.Singleton.GetNewBackground("Graphics/Sprites/Level_1/Level_1_Bg_2", _mContent, _mScene);
            _mBg2.Scale = new Vector2(2, 2);
            _mBg2.Depth = 0.8f;

            #endregion
            

            // All five cues come from _mLvl03_SoundBank and start playing as soon as Init runs.
            _mAmbiance_General = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_General");
            _mAmbiance_General.Play();

            _mAmbiance_LayerSpec = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Lvl01_LayerSpec");
            _mAmbiance_LayerSpec.Play();

            _mAmbiance_Bad = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Bad");
            _mAmbiance_Bad.Play();


            _mAmbiance_Modif = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Modif_Onde");
            _mAmbiance_Modif.Play();

            _mAmbiance_Wind = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Layer_Wind");
            _mAmbiance_Wind.Play();


        }
        /// <summary>
        /// Resumes the five cues, which only Dispose pauses, and resets the Wave; nothing else in
        /// the scene is rebuilt.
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
        /// Pauses the cues, which a later Resume can continue, then clears every object of the
        /// level's scene.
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
            _mWave.Update(_Dt);
            // The camera follows the Wave's offset position rather than its raw Position, every
            // frame.
            _mCamera.Focus = _mWave.GetOffsetPosition();

            // Life carries health lost, not health left: with 70 health the engine receives 100 -
            // 70 = 30. All three globals are refreshed on every Update.
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Life", (HEALTH - _mWave._mHealth));
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Wave", _mWave.Size);
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Wind", _mWave._mVolSpecialZone);

        }
        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {

            // The trail is placed at the camera position minus (510, OFFSET_HORIZONTAL), so 510 in
            // X and 300 in Y.
            _mWave._mSprWaveTrail.Position = (_mCamera.Position);
            _mWave._mSprWaveTrail.Position -= new Vector2(510, OFFSET_HORIZONTAL);

            // Parallax: with the camera at (1000, 2000), Bg1 goes to (400, 800) and Bg2 to (450,
            // 900).
            _mBg1.Position = _mCamera.Position * PARALLAX1 ;
            _mBg2.Position = _mCamera.Position * PARALLAX2;


            // Runs after the trail and backgrounds are moved, so this frame draws them at their
            // new positions.
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);





        }

    }
}
