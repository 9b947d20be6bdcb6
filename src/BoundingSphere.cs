/*
 * Circular collision volume attached to a sprite. It keeps a radius and a local origin in unscaled
 * sprite pixels, and Update turns them into the world center and scaled radius that every query
 * reads. Setting Origin or Ray queues the volume with the CollisionsManager so that Update runs
 * again. Until then, queries still use the old center and radius. It tests against points and
 * segments, and hands tests against other volumes to the pairwise overload that matches their
 * type.
 */
using System;
using Microsoft.Xna.Framework;

namespace Wave_me
{
    public class BoundingSphere : BoundingVolume
    {
        /// <summary>
        /// Radius before scaling; Size holds the scaled value that the queries compare against.
        /// </summary>
        private float _mRay;
        /// <summary>
        /// Circle center relative to the sprite's top-left corner, before scaling.
        /// </summary>
        private Vector2 _mOrigin = Vector2.Zero;

        private Vector2 _mCenter;
        private float _mSize;

        public BoundingSphere(uint _CollisionId, Sprite _Spr)
            : base(BVType.BoundingSphere, _CollisionId, _Spr)
        {
            // The default circle sits in the middle of the sprite and fits its shorter side, so a
            // 64x32 sprite gets origin (32,16) and radius 16.
            _mOrigin = _Spr.Size / 2;
            _mRay = Math.Min(_Spr.Width / 2f, _Spr.Height / 2f);
        }

        public BoundingSphere(uint _CollisionId, Sprite _Spr, Vector2 _Origin, float _Ray)
            : base(BVType.BoundingSphere, _CollisionId, _Spr)
        {
            _mOrigin = _Origin;
            _mRay = _Ray;
        }

        public Vector2 Origin
        {
            get
            {
                return _mOrigin;
            }
            set
            {
                _mOrigin = value;
                CollisionsManager.Singleton.BoundingVolumeToUpdate(this);
            }
        }

        public Vector2 Center
        {
            get
            {
                return _mCenter;
            }
        }

        public float Ray
        {
            get
            {
                return _mRay;
            }
            set
            {
                _mRay = value;
                CollisionsManager.Singleton.BoundingVolumeToUpdate(this);
            }
        }

        public float Size
        {
            get
            {
                return _mSize;
            }
        }

        public float Left
        {
            get
            {
                return Center.X - Size;
            }
        }

        public float Right
        {
            get
            {
                return Center.X + Size;
            }
        }

        public float Top
        {
            get
            {
                return Center.Y - Size;
            }
        }

        public float Bottom
        {
            get
            {
                return Center.Y + Size;
            }
        }

        public override void Update()
        {
            // Scales the local origin, adds the sprite position and removes the sprite's own
            // scaled pivot. With sprite origin (32,16) and circle origin (32,16), the center lands
            // exactly on Position at any scale.
            _mCenter = (Origin * _mSpr.Scale) + _mSpr.Position - (_mSpr.Origin * _mSpr.Scale);

            // The radius is scaled along the axis of the shorter scaled side, so the circle stays
            // inside the sprite when the X and Y scales differ.
            if (_mSpr.Width * _mSpr.Scale.X <= _mSpr.Height * _mSpr.Scale.Y)
            {
                _mSize = _mRay * _mSpr.Scale.X;
            }
            else
            {
                _mSize = _mRay * _mSpr.Scale.Y;
            }
        }

        public bool Contains(float _X, float _Y)
        {
            return Collide(new Vector2(_X, _Y));
        }

        public bool Collide(Vector2 _Point)
        {
            // Comparing squared lengths avoids a square root, and the strict comparison means a
            // point exactly on the rim does not collide.
            return ((Center - _Point).LengthSquared() < _mSize * _mSize);
        }

        // From http://www.realtimerendering.com/intersections.html
        public bool Collide(Vector2 _A, Vector2 _B)
        {
            // Using the symertrical of the points depending on the range.

            // Out of bounds
            if (_mCenter.X + _mSize < Math.Min(_A.X, _B.X) || _mCenter.X - _mSize > Math.Max(_A.X, _B.X)
                || _mCenter.Y + _mSize < Math.Min(_A.Y, _B.Y) || _mCenter.Y - _mSize > Math.Max(_A.Y, _B.Y))
            {
                return false;
            }

            Vector2 ACenter = Center - _A;
            Vector2 AB = _B - _A;

            // Projection of ACenter on the segment's direction, in world units; a segment of no
            // length projects to 0, which leaves the point test.
            float projection = AB == Vector2.Zero ? 0 : Vector2.Dot(ACenter, AB) / AB.Length();

            // A center lying behind A along the segment's direction counts as no hit.
            if (projection < 0)
            {
                return false;
            }


            float ACenterLength = ACenter.Length();
            // Pythagoras gives the squared distance from the center to the segment's line.
            // Example: center (0,5), A (-10,0), B (10,0) gives projection 10 and squared ACenter
            // length 125, so distance² is 25. With Size 6, halfChordSquared is 36 - 25 = 11, a
            // hit.
            float distanceSquared = ACenterLength * ACenterLength - projection * projection;
            float halfChordSquared = Size * Size - distanceSquared;
            if (halfChordSquared < 0)
            {
                return false;
            }





            return true;
        }

        public override bool Collide(BoundingVolume _BVolume, Vector2 _Offset, bool _PreciseA, bool _PreciseB)
        {
            // Passes this volume and the other one to the overload for that shape pair; any other
            // volume type reports no collision.
            switch (_BVolume.Type)
            {
                case BVType.BoundingBox:
                    return Collide(this, (BoundingBox)_BVolume, _Offset, _PreciseA, _PreciseB);

                case BVType.BoundingSphere:
                    return Collide(this, (BoundingSphere)_BVolume, _Offset, _PreciseA, _PreciseB);
            }

            return false;
        }

        public override bool Collide(BoundingVolume _BVolume, Vector2 _Offset, bool _PreciseA, bool _PreciseB, ref System.Collections.Generic.List<NormalResult> _Normals)
        {
            // Same dispatch, also passing on the list that receives the contact normals.
            switch (_BVolume.Type)
            {
                case BVType.BoundingBox:
                    return Collide(this, (BoundingBox)_BVolume, _Offset, _PreciseA, _PreciseB, ref _Normals);

                case BVType.BoundingSphere:
                    return Collide(this, (BoundingSphere)_BVolume, _Offset, _PreciseA, _PreciseB, ref _Normals);
            }

            return false;
        }
    }
}
