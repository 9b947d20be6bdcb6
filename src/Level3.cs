/*
 * Builds one level and runs it each frame, all inside a single scene created in the constructor.
 * Init fills that scene with looping decor sprites, checkpoints, the wave, a tile grid read from a
 * loader texture, two flow sprites, two backgrounds and six looping sound cues. Update moves the
 * wave, points the camera at it and sends health lost, size and special-zone volume to the audio
 * engine. Draw places the wave trail and the parallax backgrounds from the camera position, then
 * draws the scene. Init must run before Update, Draw, Reset or Dispose, because only Init assigns
 * the wave, camera, backgrounds and cues.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    /// <summary>
    /// Level subclass whose camera, checkpoint list, collision id and content manager are inherited
    /// fields; this class only fills them in Init and uses them.
    /// </summary>
    class Level3 : Level
    {
        /// <summary>
        /// These tuning constants are copied one by one into WaveParameters in Init, so changing
        /// one changes the wave only through that copy, except where noted below.
        /// </summary>
        public const float NORMAL_SPEED = 0.25f;
        /// <summary>
        /// HEALTH is also the first checkpoint's value and the base of the "Life" audio variable in
        /// Update.
        /// </summary>
        public const float HEALTH = 100f;
        public const float ROTATION_SPEED = 0.0005f;
        public const float SIZE_MIN = 0.4f;
        public const float SIZE_MAX = 1f;
        public const float SIZE_SPEED = 0.05f;
        public const float SIZE_TRAVERSABLE = 0.5f;
        /// <summary>
        /// OFFSET_HORIZONTAL is also used in Draw as the Y part of the trail offset, so changing it
        /// moves the trail as well as the wave setting.
        /// </summary>
        public const float OFFSET_VERTICAL = 200f;
        public const float OFFSET_HORIZONTAL = 300f;
        public const float OFFSET_TRAIL = -75f;

        public const float LIFE_LOSE_BOUND = 1f;
        public const float LIFE_LOSE_GROW_SPEED = 200f;
        public const float LIFE_LOSE_BOUND_SPECIAL = 5f;

        public const float FLOW_MOTION_COEF = 0.2f;
        public const float FLOW_DIRECTION_COEF = 1f;

        public const float DEFORMATION_TIME = 400f;
        /// <summary>
        /// Kept at half of DEFORMATION_TIME: 400 / 2 = 200.
        /// </summary>
        public const float DEFORMATION_HALFTIME = 200f;
        public const float DEFORMATION_X = -0.2f;
        public const float DEFORMATION_Y = -0.4f;

        // Parallax speed
        public const float PARALLAX1 = 0.4f;
        /// <summary>
        /// Each background's position is the camera position times its factor, so a camera at
        /// (1000, 500) puts Bg1 at (400, 200) and Bg2 at (450, 225).
        /// </summary>
        public const float PARALLAX2 = 0.45f;


        /// <summary>
        /// Id of the scene that owns every sprite, camera and background made here; Dispose clears
        /// it in one call.
        /// </summary>
        UInt32 _mScene;
        Wave _mWave;

        /// <summary>
        /// Cues are kept in fields so Reset and Dispose can act on them later; those two methods
        /// act on all six.
        /// </summary>
        Cue _mAmbiance_General;
        Cue _mAmbiance_LayerSpec;
        Cue _mAmbiance_Bad;
        Cue _mAmbiance_Modif;
        Cue _mAmbiance_General_Water;
        Cue _mAmbiance_LayerSpec_Water;

        Background _mBg1;
        Background _mBg2;

        /// <summary>
        /// The scene is created here rather than in Init, so Init can register objects into it
        /// right away.
        /// </summary>
        public Level3(WaveMeGame _Game, ContentManager _Content)
            :base(_Game, _Content)
        {
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mLevelType = Level.Level_Type.LEVEL_3;
            // A Level3_Transition object is kept as this level's loading level.
            _mLoadingLevel = new Level3_Transition(_Game, _Content);
        }

        public override void Init()
        {
            // Grid tiles use this collision id and the flow sprites use the next one, 6.
            _mIdCol = 5;
            // Shared shift added to every decor position: (53, 41) * 2 = (106, 82), so the first
            // sprite below ends up at (2262 + 106, 1617 + 82) = (2368, 1699).
            Vector2 pos_caillot = new Vector2(53, 41) * 2;
            // The same local is reused for every decor sprite; the level keeps no field for them,
            // so they are reached only through the scene.
            Sprite sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 15);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(2262, 1617) + pos_caillot;
            // Origin is set after creation because it depends on the loaded Width and Height.
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            // Every decor sprite uses depth 0.1; the grid uses 0.8, the flow 0.7, Bg1 0.9 and Bg2
            // 0.8.
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 14);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(3232, 1737) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 15);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(1905, 425) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 15);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(3401, 134) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 6);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(4437, 278) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 15);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(5414, 2046) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot_anim", _mContent, _mScene, 37, 15);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(7478, 2471) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            // Second clot animation, created with 25 instead of 37 as its first number.
            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 6);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(3786, 1623) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(3694, 221) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Caillot2_anim", _mContent, _mScene, 25, 8);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(7846, 3266) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            // Vein animations placed with the same shift and depth as the clots.
            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/veine01_anim", _mContent, _mScene, 20, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(1379.5f, 2144) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/veine01_anim", _mContent, _mScene, 20, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(7337.5f, 2515) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            // Drop animations, all created with 9 as the first number.
            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(1834.5f, 1985.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 12);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(2410.5f, 1643.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 6);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(3045.5f, 1795.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(1858.5f, 569.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(3455.5f, 278.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(5462.5f, 1690.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 8);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(5825.5f, 2561.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 6);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(7115.5f, 2281.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 10);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(7462.5f, 3352.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/goutte_anim", _mContent, _mScene, 9, 9);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(7808.5f, 3352.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            // These sprites are made without the two numbers, but Loop is still set the same way
            // as for the animated ones.
            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils1", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(150f, 2591f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils1", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(693f, 2046f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils1", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(918f, 2591f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils2", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(219.5f, 2589.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils2", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(1379.5f, 2586.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils2", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(776.5f, 2041.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            sprCaillot = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Decor/Poils2", _mContent, _mScene);
            sprCaillot.Loop = true;
            sprCaillot.Position = new Vector2(811.5f, 1689.5f) + pos_caillot;
            sprCaillot.Origin = new Vector2(sprCaillot.Width / 2, sprCaillot.Height / 2);
            sprCaillot.Depth = 0.1f;

            _mCamera = SceneManager.Singleton.GetNewCamera(_mScene);
            // The camera covers the full viewport with its centre at half width and height.
            _mCamera.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            _mCamera.Speed = 2;

            // The first checkpoint sits where the wave starts, (198, 2606), and is hidden;
            // checkpoint values fall 100, 80, 60, 40, 30 along the list.
            CheckPoint chk = new CheckPoint();
            chk.Init("Graphics/Sprites/CheckPoint/CheckPoint05", _mContent, _mScene, new Vector2(198, 2606), 0f, HEALTH);
            chk._mAnim.Visible = false;
            _mCheckList.Add(chk);

            chk = new CheckPoint();
            // The fourth argument differs per checkpoint (4.72, 1.57 and 0 here).
            chk.Init("Graphics/Sprites/CheckPoint/CheckPoint05", _mContent, _mScene, new Vector2(3918, 1560), 4.72f, 80f);
            _mCheckList.Add(chk);

            chk = new CheckPoint();
            chk.Init("Graphics/Sprites/CheckPoint/CheckPoint05", _mContent, _mScene, new Vector2(4558, 400), 1.57f, 60f);
            _mCheckList.Add(chk);

            chk = new CheckPoint();
            chk.Init("Graphics/Sprites/CheckPoint/CheckPoint05", _mContent, _mScene, new Vector2(7728, 2568), 0, 40f);
            _mCheckList.Add(chk);

            chk = new CheckPoint();
            chk.Init("Graphics/Sprites/CheckPoint/CheckPoint05", _mContent, _mScene, new Vector2(7384, 3369), 0, 30f);
            // Only the last checkpoint ends the level, and it is hidden like the first.
            chk._mEndLevel = true;
            chk._mAnim.Visible = false;
            _mCheckList.Add(chk);

            // All wave settings come from the class constants; HEALTH again sets the starting
            // health.
            WaveParameters param = new WaveParameters();
            param.Speed = NORMAL_SPEED;
            param.Health = HEALTH;
            param.RotationSpeed = ROTATION_SPEED;
            param.SizeMin = SIZE_MIN;
            param.SizeMax = SIZE_MAX;
            param.SizeSpeed = SIZE_SPEED;
            param.SizeTraversable = SIZE_TRAVERSABLE;
            param.OffsetVertical = OFFSET_VERTICAL;
            param.OffsetHorizontal = OFFSET_HORIZONTAL;
            param.OffsetTrail = OFFSET_TRAIL;
            param.LifeLoseBound = LIFE_LOSE_BOUND;
            param.LifeLoseGrowSpeed = LIFE_LOSE_GROW_SPEED;
            param.LifeLoseBoundSpecial = LIFE_LOSE_BOUND_SPECIAL;
            param.FlowMotionCoef = FLOW_MOTION_COEF;
            param.FlowDirectionCoef = FLOW_DIRECTION_COEF;
            param.DeformationTime = DEFORMATION_TIME;
            param.DeformationHalfTime = DEFORMATION_HALFTIME;
            param.DeformationX = DEFORMATION_X;
            param.DeformationY = DEFORMATION_Y;

            _mWave = new Wave();
            // The wave starts at the first checkpoint and receives this level, so it can use the
            // checkpoint list and collision ids.
            _mWave.Init(_mContent, _mScene, new Vector2(198, 2606), this, param);
            // The camera starts on the wave before the first Update sets its Focus.
            _mCamera.Position = _mWave.Position;
            _mCamera.Zoom = new Vector2(1.1f, 1.1f);

            #region LEVEL 3 CONSTRUCTION
            //
            // Grille
            //
            Texture2D tex = _mContent.Load<Texture2D>("Graphics/Sprites/Level_3/Map/Level_3_Loader");
            // Each pixel of the loader texture stands for one 256-unit tile; the index i + j * 32
            // requires the texture to be 32 pixels wide and at least 14 rows high, or the rows
            // misalign or the index runs past the array.
            Color[] data = new Color[tex.Width * tex.Height];
            tex.GetData<Color>(data);
            int nbCol = 32;
            int nbLigne = 14;
            Vector2 size = new Vector2(256, 256);
            string diffuseMap = "Graphics/Sprites/Level_3/Map/Level_3_Diffuse_";
            string normalMap = "Graphics/Sprites/Level_3/Map/Level_3_Normal_";
            int id = 0;
            for (int j = 0; j < nbLigne; j++)
            {
                for (int i = 0; i < nbCol; i++)
                {
                    // A non-zero red channel marks a cell that has a tile; cells with red 0 get no
                    // sprite.
                    if (data[i + j * nbCol].R != 0)
                    {
                        // Asset numbers are 1-based: cell i = 3, j = 2 has index 3 + 2 * 32 = 67
                        // and loads "Level_3_Diffuse_68" with "Level_3_Normal_68".
                        id = (i + j * nbCol) + 1;
                        Sprite spr = SceneManager.Singleton.GetNewSprite(diffuseMap + id.ToString(), _mContent, _mScene);
                        spr.SetNormalMap(normalMap + id.ToString(), _mContent);
                        // Cells are spaced by the fixed 256 size while the sprite is scaled by 2,
                        // so both numbers have to change together with the tile art.
                        spr.Position = new Vector2(i * size.X, j * size.Y);
                        spr.Depth = 0.8f;
                        spr.SetBoundingBox(_mIdCol);
                        spr.Scale = new Vector2(2f, 2f);
                        id++;
                    }
                }
            }

            //
            // Flow
            //
            Vector2 flowOffsetPos = new Vector2(2138 * 2, 715);

            // The loops run from 1, so positions use i - 1 and j - 1; the two flow sprites land at
            // (4276, 715) and (4276 + 782, 715) = (5058, 715) and load assets 1 and 2.
            id = 1;
            nbCol = 2;
            nbLigne = 1;
            size = new Vector2(782, 580);
            diffuseMap = "Graphics/Sprites/Level_3/Flow/Lvl_3_Flow_Diffuse_";
            normalMap = "Graphics/Sprites/Level_3/Flow/Lvl_3_Flow_Normal_";
            for (int j = 1; j < nbLigne + 1; j++)
            {
                for (int i = 1; i < nbCol + 1; i++)
                {
                    Sprite spr = SceneManager.Singleton.GetNewSprite(diffuseMap + id.ToString(), _mContent, _mScene);
                    spr.SetNormalMap(normalMap + id.ToString(), _mContent);
                    spr.Position = new Vector2((i - 1) * size.X, (j - 1) * size.Y) + flowOffsetPos;
                    spr.Depth = 0.7f;
                    // The flow gets its own collision id, 6, separate from the grid's 5.
                    spr.SetBoundingBox(_mIdCol + WaveMeGame.FlowCollisionsIdOffset);
                    id++;
                }
            }
            #endregion

            // Background positions are not set here; Draw sets them every frame from the camera.
            _mBg1 = SceneManager.Singleton.GetNewBackground("Graphics/Sprites/Level_3/Level_3_Bg_1", _mContent, _mScene);
            _mBg1.Scale = new Vector2(2f, 2f);
            _mBg1.Depth = 0.9f;

            _mBg2 = SceneManager.Singleton.GetNewBackground("Graphics/Sprites/Level_3/Level_3_Bg_2", _mContent, _mScene);
            _mBg2.Scale = new Vector2(2f, 2f);
            _mBg2.Depth = 0.8f;

            // Sounds
            _mAmbiance_General = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_General"); // General
            // Every cue comes from the level 3 sound bank and starts playing as soon as it is
            // created, during Init.
            _mAmbiance_General.Play();
            _mAmbiance_LayerSpec = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Lvl03_LayerSpec"); // Spécifique
            _mAmbiance_LayerSpec.Play();
            _mAmbiance_Bad = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Bad"); // Mauvaise
            _mAmbiance_Bad.Play();
            _mAmbiance_Modif = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Modif_Onde"); // Modif (Taille&&Vitesse)
            _mAmbiance_Modif.Play();

            _mAmbiance_General_Water = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_General_Water"); // General Water
            _mAmbiance_General_Water.Play();
            _mAmbiance_LayerSpec_Water = SoundManager.Singleton._mLvl03_SoundBank.GetCue("Play_Ambiance_Lvl03_LayerSpec_Water"); // Spécifique Water
            _mAmbiance_LayerSpec_Water.Play();
        }

        public override void Reset()
        {
            // Resumes the six cues that Dispose pauses, then puts the wave back to its start
            // state.
            _mAmbiance_General.Resume();
            _mAmbiance_LayerSpec.Resume();
            _mAmbiance_Bad.Resume();
            _mAmbiance_Modif.Resume();
            _mAmbiance_General_Water.Resume();
            _mAmbiance_LayerSpec_Water.Resume();

            _mWave.Reset();
        }

        public override void Dispose()
        {
            // Pause rather than Stop leaves the cues able to Resume when Reset is called later.
            _mAmbiance_General.Pause();
            _mAmbiance_LayerSpec.Pause();
            _mAmbiance_Bad.Pause();
            _mAmbiance_Modif.Pause();
            _mAmbiance_General_Water.Pause();
            _mAmbiance_LayerSpec_Water.Pause();

            // Clears every object registered under this level's scene id, including the decor,
            // tiles, checkpoints and backgrounds.
            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            // The wave is updated first so the camera focus and the audio values below read this
            // frame's state.
            _mWave.Update(_Dt);

            _mCamera.Focus = _mWave.GetOffsetPosition();
            // "Life" is the health lost, not the health left: at 100 health it is 0, at 25 it is
            // 75.
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Life", HEALTH - _mWave._mHealth);
            // The wave's size goes straight to the "Wave" variable, so it follows the SIZE_MIN to
            // SIZE_MAX range given to the wave.
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Wave", _mWave.Size);
            // The wave's special-zone volume drives the "Wind" variable.
            SoundManager.Singleton._mAudioEngine.SetGlobalVariable("Wind", _mWave._mVolSpecialZone);
        }

        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {
            // The trail follows the camera and sits at camera minus (510, 300): a camera at (2000,
            // 1500) puts it at (1490, 1200).
            _mWave._mSprWaveTrail.Position = _mCamera.Position;
            _mWave._mSprWaveTrail.Position -= new Vector2(255 * 2f, OFFSET_HORIZONTAL);

            // Set in Draw rather than Update, so both backgrounds use the camera position as it
            // stands when the frame is drawn.
            _mBg1.Position = _mCamera.Position * PARALLAX1;
            _mBg2.Position = _mCamera.Position * PARALLAX2;

            // On dessine la scène
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }
    }
}
