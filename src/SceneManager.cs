/*
 * Owns every scene by id. The levels create a scene, fill it with sprites, backgrounds and
 * cameras made here, and clear or remove it when they are disposed. Each frame Update animates the
 * sprites and moves the cameras (dt in milliseconds), and DrawScene draws one scene through each
 * of its cameras: backgrounds first, then the visible sprites, larger Depth first.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    public class SceneManager
    {
        static SceneManager _mSingleton;

        Dictionary<uint, Scene> _mScenes = new Dictionary<uint, Scene>();
        uint _mNextId;

        SpriteComparer _mSpriteComparer = new SpriteComparer();
        BackgroundComparer _mBackgroundComparer = new BackgroundComparer();

        //---------------------------------------
        SceneManager()
        {
        }

        //---------------------------------------
        public static SceneManager Singleton
        {
            get
            {
                if (_mSingleton == null)
                {
                    _mSingleton = new SceneManager();
                }

                return _mSingleton;
            }
        }

        //---------------------------------------
        public uint CreateScene()
        {
            uint id = _mNextId++;
            _mScenes[id] = new Scene();
            return id;
        }

        //---------------------------------------
        // Une scène retirée reprend vie, vide, au premier appel qui la demande.
        public Scene GetScene(uint _SceneId)
        {
            Scene scene;
            if (!_mScenes.TryGetValue(_SceneId, out scene))
            {
                scene = new Scene();
                _mScenes[_SceneId] = scene;
            }
            return scene;
        }

        //---------------------------------------
        public Camera GetNewCamera(uint _SceneId)
        {
            Camera camera = new Camera();
            GetScene(_SceneId)._mCameras.Add(camera);
            return camera;
        }

        //---------------------------------------
        public Sprite GetNewSprite(string _Name, ContentManager _ContentManager, uint _SceneId)
        {
            return GetNewSprite(_Name, _ContentManager, _SceneId, 1, 0.0f);
        }

        public Sprite GetNewSprite(string _Name, ContentManager _ContentManager, uint _SceneId, uint _NbFrames, float _Fps)
        {
            Sprite spr = new Sprite(_ContentManager.Load<Texture2D>(_Name), _NbFrames, _Fps);
            GetScene(_SceneId)._mSprites.Add(spr);
            return spr;
        }

        //---------------------------------------
        public Background GetNewBackground(string _Name, ContentManager _ContentManager, uint _SceneId)
        {
            Background bg = new Background(_ContentManager.Load<Texture2D>(_Name));
            GetScene(_SceneId)._mBackgrounds.Add(bg);
            return bg;
        }

        //---------------------------------------
        public void ClearScene(uint _SceneId)
        {
            GetScene(_SceneId).Clear();
        }

        public void RemoveScene(uint _SceneId)
        {
            ClearScene(_SceneId);
            _mScenes.Remove(_SceneId);
        }

        //---------------------------------------
        // Met à jour les animations et les caméras de toutes les scènes.
        public void Update(float _Dt)
        {
            foreach (Scene scene in _mScenes.Values)
            {
                foreach (Sprite spr in scene._mSprites)
                {
                    spr.Update(_Dt);
                }
                foreach (Camera camera in scene._mCameras)
                {
                    camera.Update(_Dt);
                }
            }
        }

        //---------------------------------------
        // Dessine la scène à travers chacune de ses caméras.
        public void DrawScene(SpriteBatch _SprBatch, GraphicsDeviceManager _GraphicsManager, uint _SceneId)
        {
            Scene scene = GetScene(_SceneId);
            GraphicsDevice device = _GraphicsManager.GraphicsDevice;
            Viewport fullViewport = device.Viewport;

            // OrderBy keeps equal depths in creation order, so they don't swap from one frame to the next.
            List<Background> backgrounds = scene._mBackgrounds.OrderBy(bg => bg, _mBackgroundComparer).ToList();
            List<Sprite> sprites = scene._mSprites.Where(spr => spr.Visible).OrderBy(spr => spr, _mSpriteComparer).ToList();

            foreach (Camera camera in scene._mCameras)
            {
                Viewport viewport = camera.GetViewport(device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
                device.Viewport = viewport;

                _SprBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null, null, camera.GetTransform(viewport));
                foreach (Background bg in backgrounds)
                {
                    bg.Draw(_SprBatch);
                }
                foreach (Sprite spr in sprites)
                {
                    spr.Draw(_SprBatch);
                }
                _SprBatch.End();
            }

            device.Viewport = fullViewport;
        }
    }
}
