/*
 * A view on a scene. SetViewportParam gives the viewport and, inside it, the point where Position
 * is shown, all as fractions of the back buffer. Each SceneManager.Update moves Position toward
 * Focus at a rate of Speed per second; with Speed 0 the camera stays where it was put.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Wave_me
{
    public class Camera
    {
        Vector2 _mViewportPosition = Vector2.Zero;
        Vector2 _mViewportSize = Vector2.One;
        Vector2 _mCenter = new Vector2(0.5f);

        Vector2 _mPosition = Vector2.Zero;
        Vector2 _mFocus = Vector2.Zero;
        Vector2 _mZoom = Vector2.One;
        float _mSpeed;

        //---------------------------------------
        public void SetViewportParam(float _X, float _Y, float _Width, float _Height, float _CenterX, float _CenterY)
        {
            _mViewportPosition = new Vector2(_X, _Y);
            _mViewportSize = new Vector2(_Width, _Height);
            _mCenter = new Vector2(_CenterX, _CenterY);
        }

        //---------------------------------------
        // Accesseurs sur les attributs. Placer la caméra la place tout de suite : Focus suit.
        public Vector2 Position
        {
            get { return _mPosition; }
            set { _mPosition = value; _mFocus = value; }
        }

        public Vector2 Focus
        {
            get { return _mFocus; }
            set { _mFocus = value; }
        }

        public Vector2 Zoom
        {
            get { return _mZoom; }
            set { _mZoom = value; }
        }

        public float Speed
        {
            get { return _mSpeed; }
            set { _mSpeed = value; }
        }

        //---------------------------------------
        // Rapproche la position du point visé, _Dt en millisecondes.
        internal void Update(float _Dt)
        {
            if (_mSpeed > 0)
            {
                _mPosition += (_mFocus - _mPosition) * Math.Min(1.0f, _mSpeed * _Dt / 1000.0f);
            }
        }

        //---------------------------------------
        internal Viewport GetViewport(int _BackBufferWidth, int _BackBufferHeight)
        {
            return new Viewport(
                (int)(_mViewportPosition.X * _BackBufferWidth),
                (int)(_mViewportPosition.Y * _BackBufferHeight),
                (int)(_mViewportSize.X * _BackBufferWidth),
                (int)(_mViewportSize.Y * _BackBufferHeight));
        }

        // World to viewport pixels: Position lands on the viewport's centre point.
        internal Matrix GetTransform(Viewport _Viewport)
        {
            return Matrix.CreateTranslation(-_mPosition.X, -_mPosition.Y, 0)
                * Matrix.CreateScale(_mZoom.X, _mZoom.Y, 1)
                * Matrix.CreateTranslation(_Viewport.Width * _mCenter.X, _Viewport.Height * _mCenter.Y, 0);
        }
    }
}
