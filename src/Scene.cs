/*
 * What one scene id holds: its sprites, backgrounds and cameras. SceneManager fills, updates,
 * draws and clears it; the levels only remove single sprites and cameras from it.
 */
using System.Collections.Generic;

namespace Wave_me
{
    public class Scene
    {
        internal List<Sprite> _mSprites = new List<Sprite>();
        internal List<Background> _mBackgrounds = new List<Background>();
        internal List<Camera> _mCameras = new List<Camera>();

        //---------------------------------------
        public void RemoveSprite(Sprite _Spr)
        {
            _mSprites.Remove(_Spr);
        }

        //---------------------------------------
        public void RemoveCamera(Camera _Camera)
        {
            _mCameras.Remove(_Camera);
        }

        //---------------------------------------
        // Vide la scène ; les volumes de collision de ses sprites quittent CollisionsManager.
        internal void Clear()
        {
            foreach (Sprite spr in _mSprites)
            {
                CollisionsManager.Singleton.DeleteBoundingVolume(spr.BVolume);
                spr.BVolume = null;
            }
            _mSprites.Clear();
            _mBackgrounds.Clear();
            _mCameras.Clear();
        }
    }
}
