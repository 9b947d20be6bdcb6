/*
 * Shows a single loading image for the level-one transition in a scene of its own. The constructor
 * reserves a scene id, Init fills that scene with a camera and the image sprite, Draw clears to
 * black and renders the scene each frame, and Dispose clears the scene, so Init must run before
 * Draw. Update adds nothing and runs the base class's per-frame step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    class Level1_Transition : LoadingLevel
    {
        uint _mScene;
        Camera _mDefaultCam;

        public Level1_Transition(WaveMeGame _Game, ContentManager _Content)
            : base(_Game, _Content)
        {
            _mScene = SceneManager.Singleton.CreateScene();
            _mGame = _Game;
            _mContent = _Content;
            _mLevelType = Level.Level_Type.LEVEL_1_TRANSITION;
        }

        public override void Init()
        {
            _mDefaultCam = SceneManager.Singleton.GetNewCamera(_mScene);
            _mDefaultCam.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            _mDefaultCam.Position = new Vector2(640, 360);
            _mDefaultCam.Zoom = new Vector2(1, 1);

            _mSpriteLogo = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Loadings/Loading_1", _mContent, _mScene);
            // A zero origin anchors the image by its top-left corner, so the zero position below
            // puts that corner at the world origin.
            _mSpriteLogo.Origin = Vector2.Zero;
            _mSpriteLogo.Position = Vector2.Zero;
            _mSpriteLogo.Depth = 0.4f;
        }

        public override void Reset() { }
        public override void Dispose() 
        {
            _mSpriteLogo = null;
            SceneManager.Singleton.ClearScene(_mScene);
        }

        public override void Update(float _Dt)
        {
            Update();
        }

        public override void Draw(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager)
        {
            _GraphicsManager.GraphicsDevice.Clear(Color.Black);
            SceneManager.Singleton.DrawScene(_SprBatch, _GraphicsManager, _mScene);
        }

    }
}
