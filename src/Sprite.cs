/*
 * One image of a scene, made by SceneManager.GetNewSprite. An animated sprite's texture holds
 * NbFrames frames side by side, so Width, Height and Size are those of one frame. SceneManager
 * advances the frame while Play is true and draws the sprite while Visible is true. A sprite may
 * carry a normal map and one bounding volume, which it queues for update when it moves.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    public class Sprite
    {
        Texture2D _mTexture;
        Texture2D _mNormalMap;
        Color[] _mTextureData;
        Color[] _mNormalData;

        Vector2 _mPosition = Vector2.Zero;
        Vector2 _mOrigin = Vector2.Zero;
        Vector2 _mScale = Vector2.One;
        float _mOrientation;
        float _mDepth;
        float _mOpacity = 1.0f;
        bool _mVisible = true;

        uint _mNbFrames;
        float _mFps;
        float _mFrameTime;
        public int _mCurrentFrame;
        bool _mLoop;
        bool _mPlay = true;

        BoundingVolume _mBVolume;

        //---------------------------------------
        public Sprite(Texture2D _Texture, uint _NbFrames, float _Fps)
        {
            _mTexture = _Texture;
            _mNbFrames = Math.Max(1, _NbFrames);
            _mFps = _Fps;
        }

        //---------------------------------------
        // Accesseurs sur les attributs.
        public Vector2 Position
        {
            get { return _mPosition; }
            set { _mPosition = value; VolumeToUpdate(); }
        }

        public Vector2 Origin
        {
            get { return _mOrigin; }
            set { _mOrigin = value; VolumeToUpdate(); }
        }

        public Vector2 Scale
        {
            get { return _mScale; }
            set { _mScale = value; VolumeToUpdate(); }
        }

        public float Orientation
        {
            get { return _mOrientation; }
            set { _mOrientation = value; }
        }

        public float Depth
        {
            get { return _mDepth; }
            set { _mDepth = value; }
        }

        // De 0 (invisible) à 1 (opaque).
        public float Opacity
        {
            get { return _mOpacity; }
            set { _mOpacity = value; }
        }

        public bool Visible
        {
            get { return _mVisible; }
            set { _mVisible = value; }
        }

        public int Width
        {
            get { return _mTexture.Width / (int)_mNbFrames; }
        }

        public int Height
        {
            get { return _mTexture.Height; }
        }

        public Vector2 Size
        {
            get { return new Vector2(Width, Height); }
        }

        public uint NbFrames
        {
            get { return _mNbFrames; }
        }

        public bool Loop
        {
            get { return _mLoop; }
            set { _mLoop = value; }
        }

        public bool Play
        {
            get { return _mPlay; }
            set { _mPlay = value; }
        }

        public BoundingVolume BVolume
        {
            get { return _mBVolume; }
            internal set { _mBVolume = value; }
        }

        //---------------------------------------
        // Revient à la première image de l'animation.
        public void Restart()
        {
            _mCurrentFrame = 0;
            _mFrameTime = 0.0f;
        }

        //---------------------------------------
        public void SetNormalMap(string _Name, ContentManager _ContentManager)
        {
            _mNormalMap = _ContentManager.Load<Texture2D>(_Name);
            _mNormalData = null;
        }

        internal bool HasNormalMap
        {
            get { return _mNormalMap != null; }
        }

        //---------------------------------------
        public void SetBoundingBox(uint _CollisionId)
        {
            _mBVolume = CollisionsManager.Singleton.GetNewBoundingBox(_CollisionId, this);
        }

        public void SetBoundingSphere(uint _CollisionId)
        {
            _mBVolume = CollisionsManager.Singleton.GetNewBoundingSphere(_CollisionId, this);
        }

        //---------------------------------------
        // BVolumeList ne met le volume dans la file qu'une fois, quel que soit le nombre de changements.
        void VolumeToUpdate()
        {
            CollisionsManager.Singleton.BoundingVolumeToUpdate(_mBVolume);
        }

        //---------------------------------------
        // Texel of the current frame under a world point, like the volumes (orientation ignored).
        // Outside the frame it is transparent.
        internal Color GetPixel(Vector2 _World)
        {
            if (_mTextureData == null)
            {
                _mTextureData = new Color[_mTexture.Width * _mTexture.Height];
                _mTexture.GetData(_mTextureData);
            }
            Point p;
            if (!ToFrame(_World, out p))
            {
                return Color.Transparent;
            }
            return _mTextureData[_mCurrentFrame * Width + p.X + p.Y * _mTexture.Width];
        }

        // Texel of the normal map under a world point; the normal map is stretched over one frame.
        internal Color GetNormalPixel(Vector2 _World)
        {
            if (_mNormalData == null)
            {
                _mNormalData = new Color[_mNormalMap.Width * _mNormalMap.Height];
                _mNormalMap.GetData(_mNormalData);
            }
            Point p;
            if (!ToFrame(_World, out p))
            {
                return Color.Transparent;
            }
            return _mNormalData[p.X * _mNormalMap.Width / Width + (p.Y * _mNormalMap.Height / Height) * _mNormalMap.Width];
        }

        // Pixel of one frame under a world point; false when the point is outside the frame.
        bool ToFrame(Vector2 _World, out Point _Pixel)
        {
            Vector2 local = (_World - _mPosition) / _mScale + _mOrigin;
            _Pixel = new Point((int)Math.Floor(local.X), (int)Math.Floor(local.Y));
            return _Pixel.X >= 0 && _Pixel.Y >= 0 && _Pixel.X < Width && _Pixel.Y < Height;
        }

        //---------------------------------------
        // Avance l'animation, _Dt en millisecondes.
        internal void Update(float _Dt)
        {
            if (!_mPlay || _mNbFrames <= 1 || _mFps <= 0)
            {
                return;
            }

            _mFrameTime += _Dt;
            float frameTime = 1000.0f / _mFps;
            while (_mPlay && _mFrameTime >= frameTime)
            {
                _mFrameTime -= frameTime;
                if (_mCurrentFrame + 1 < _mNbFrames)
                {
                    ++_mCurrentFrame;
                }
                else if (_mLoop)
                {
                    _mCurrentFrame = 0;
                }
                else
                {
                    _mCurrentFrame = (int)_mNbFrames - 1;
                    _mPlay = false;
                }
            }
        }

        //---------------------------------------
        internal void Draw(SpriteBatch _SprBatch)
        {
            _SprBatch.Draw(
                    _mTexture,
                    _mPosition,
                    new Rectangle(_mCurrentFrame * Width, 0, Width, Height),
                    Color.White * _mOpacity,
                    _mOrientation,
                    _mOrigin,
                    _mScale,
                    SpriteEffects.None,
                    0);
        }
    }
}
