/*
 * Shows the loading screen before level 2. It is a single full-screen image in its own scene, and
 * the fades and state changes are left to the LoadingLevel base. The scene is created in the
 * constructor, filled in Init, drawn over black each frame and cleared in Dispose.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Wave_me
{
    class Level2_Transition : LoadingLevel
    {
        private UInt32 _mScene;
        private Camera _mDefaultCam;

        public Level2_Transition(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            // The scene exists from construction on, so Dispose can always clear it.
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mContent = _Content;
            _mLevelType = Level_Type.LEVEL_2_TRANSITION;
        }

        public override void Init()
        {
            // Same camera setup as the menu: centred on the middle of the 1280×720 screen at zoom
            // 1.
            _mDefaultCam = SceneManager.Singleton.GetNewCamera(_mScene);
            _mDefaultCam.SetViewportParam(0f, 0f, 1f, 1f, 0.5f, 0.5f);
            _mDefaultCam.Position = new Vector2(640, 360);
            _mDefaultCam.Zoom = new Vector2(1, 1);

            // The base class's Update hides this sprite, so it must exist before loading reaches
            // EndingIn.
            _mSpriteLogo = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Loadings/Loading_2", _mContent, _mScene);
            _mSpriteLogo.Origin = Vector2.Zero;
            _mSpriteLogo.Position = Vector2.Zero;
            _mSpriteLogo.Depth = 0.4f;
        }

        public override void Reset()
        {

        }

        public override void Dispose()
        {
            // Drops the reference first so the sprite cleared with the scene is no longer
            // reachable from here.
            _mSpriteLogo = null;
            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            Update();
        }

        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {
            // Clears to black before drawing the loading image.
            _GraphicsManager.GraphicsDevice.Clear(Color.Black);
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }
    }
}
