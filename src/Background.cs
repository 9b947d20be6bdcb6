/*
 * A scene's backdrop, made by SceneManager.GetNewBackground. Backgrounds are drawn behind the
 * sprites, larger Depth first; the levels move them with the camera for parallax.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    public class Background
    {
        Texture2D _mTexture;
        Vector2 _mPosition = Vector2.Zero;
        Vector2 _mScale = Vector2.One;
        float _mDepth;

        //---------------------------------------
        public Background(Texture2D _Texture)
        {
            _mTexture = _Texture;
        }

        //---------------------------------------
        // Accesseurs sur les attributs.
        public Vector2 Position
        {
            get { return _mPosition; }
            set { _mPosition = value; }
        }

        public Vector2 Scale
        {
            get { return _mScale; }
            set { _mScale = value; }
        }

        public float Depth
        {
            get { return _mDepth; }
            set { _mDepth = value; }
        }

        //---------------------------------------
        internal void Draw(SpriteBatch _SprBatch)
        {
            _SprBatch.Draw(_mTexture, _mPosition, null, Color.White, 0.0f, Vector2.Zero, _mScale, SpriteEffects.None, 0);
        }
    }
}
