/*
 * Base of the collision volumes that CollisionsManager keeps in one list per collision id. In a
 * test, the volume called is A and the argument is B; the offset moves B, so a moving volume can
 * ask where it will be after this frame's displacement.
 *
 * Without normals a test is a plain overlap of the two shapes. With normals the contact comes
 * from the normal map of A's sprite: a pixel with alpha 0 is no contact; otherwise red and green
 * give the normal's X and Y (0 -> -1, 128 -> 0, 255 -> +1, screen axes, Y down) and blue gives
 * the kind, which is NormalResult.Id (0 wall, 1 traversable wall, 2 flow, 3 special wall). The
 * pixels under B are summed per kind into one NormalResult each. A sprite with no normal map gives
 * the geometric normal, from A toward B, as kind 0. A precise side takes its sprite's
 * non-transparent texture pixels as its shape instead of its rectangle or circle.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Wave_me
{
    public abstract class BoundingVolume
    {
        protected Sprite _mSpr;
        private BVType _mType;
        private uint _mCollisionId;

        /// <summary>
        /// True while the volume waits in its list's update queue.
        /// </summary>
        public bool NeedUpdate;

        public BoundingVolume(BVType _Type, uint _CollisionId, Sprite _Spr)
        {
            _mType = _Type;
            _mCollisionId = _CollisionId;
            _mSpr = _Spr;
        }

        public BVType Type
        {
            get { return _mType; }
        }

        public uint CollisionId
        {
            get { return _mCollisionId; }
        }

        public abstract void Update();

        // Refreshes the volume now; with _LeaveQueue it also leaves its list's update queue.
        public void Update(bool _LeaveQueue)
        {
            Update();
            NeedUpdate = false;
            if (_LeaveQueue)
            {
                CollisionsManager.Singleton.BoundingVolumeUpdated(this);
            }
        }

        public abstract bool Collide(BoundingVolume _BVolume, Vector2 _Offset, bool _PreciseA, bool _PreciseB);
        public abstract bool Collide(BoundingVolume _BVolume, Vector2 _Offset, bool _PreciseA, bool _PreciseB, ref List<NormalResult> _Normals);

        //---------------------------------------
        // Tests par paire de formes, quels que soient les types de A et de B.
        protected static bool Collide(BoundingVolume _A, BoundingVolume _B, Vector2 _Offset, bool _PreciseA, bool _PreciseB)
        {
            return Touch(_A, _B, _Offset, _PreciseA, _PreciseB, null);
        }
        protected static bool Collide(BoundingVolume _A, BoundingVolume _B, Vector2 _Offset, bool _PreciseA, bool _PreciseB, ref List<NormalResult> _Normals)
        {
            return Touch(_A, _B, _Offset, _PreciseA, _PreciseB, _Normals);
        }

        //---------------------------------------
        private static bool Touch(BoundingVolume _A, BoundingVolume _B, Vector2 _Offset, bool _PreciseA, bool _PreciseB, List<NormalResult> _Normals)
        {
            Vector2 minA, maxA, minB, maxB;
            GetBounds(_A, out minA, out maxA);
            GetBounds(_B, out minB, out maxB);
            minB += _Offset;
            maxB += _Offset;
            Vector2 min = Vector2.Max(minA, minB);
            Vector2 max = Vector2.Min(maxA, maxB);
            if (min.X >= max.X || min.Y >= max.Y)
            {
                return false;
            }

            bool normalMap = _Normals != null && _A._mSpr.HasNormalMap;
            bool touched = false;
            if (!_PreciseA && !_PreciseB && !normalMap)
            {
                touched = ShapesOverlap(_A, _B, _Offset);
            }
            else
            {
                // Un pixel du monde à la fois, sur le rectangle commun aux deux volumes.
                for (int y = (int)Math.Floor(min.Y); y < max.Y; ++y)
                {
                    for (int x = (int)Math.Floor(min.X); x < max.X; ++x)
                    {
                        Vector2 p = new Vector2(x + 0.5f, y + 0.5f);
                        if (!Contains(_A, p) || !Contains(_B, p - _Offset)
                            || (_PreciseA && _A._mSpr.GetPixel(p).A == 0)
                            || (_PreciseB && _B._mSpr.GetPixel(p - _Offset).A == 0))
                        {
                            continue;
                        }
                        if (!normalMap)
                        {
                            touched = true;
                            break;
                        }
                        Color n = _A._mSpr.GetNormalPixel(p);
                        if (n.A != 0)
                        {
                            AddNormal(_Normals, n.B, new Vector2(NormalAxis(n.R), NormalAxis(n.G)));
                            touched = true;
                        }
                    }
                    if (touched && !normalMap)
                    {
                        break;
                    }
                }
            }

            if (touched && _Normals != null && !normalMap)
            {
                AddNormal(_Normals, 0, GeometricNormal(_A, _B, _Offset));
            }
            return touched;
        }

        // 0 -> -1, 128 -> 0, 255 -> +1.
        private static float NormalAxis(byte _Value)
        {
            return (_Value - 128) / (_Value >= 128 ? 127.0f : 128.0f);
        }

        private static void AddNormal(List<NormalResult> _Normals, int _Id, Vector2 _Normal)
        {
            foreach (NormalResult result in _Normals)
            {
                if (result.Id == _Id)
                {
                    result.Normal += _Normal;
                    return;
                }
            }
            _Normals.Add(new NormalResult(_Id, _Normal));
        }

        private static void GetBounds(BoundingVolume _BVolume, out Vector2 _Min, out Vector2 _Max)
        {
            if (_BVolume.Type == BVType.BoundingSphere)
            {
                BoundingSphere sphere = (BoundingSphere)_BVolume;
                _Min = new Vector2(sphere.Left, sphere.Top);
                _Max = new Vector2(sphere.Right, sphere.Bottom);
            }
            else
            {
                BoundingBox box = (BoundingBox)_BVolume;
                _Min = new Vector2(box.Left, box.Top);
                _Max = new Vector2(box.Right, box.Bottom);
            }
        }

        private static bool Contains(BoundingVolume _BVolume, Vector2 _Point)
        {
            if (_BVolume.Type == BVType.BoundingSphere)
            {
                return ((BoundingSphere)_BVolume).Collide(_Point);
            }
            return ((BoundingBox)_BVolume).Contains(_Point);
        }

        private static Vector2 ClosestPoint(BoundingBox _Box, Vector2 _Point)
        {
            return Vector2.Clamp(_Point, new Vector2(_Box.Left, _Box.Top), new Vector2(_Box.Right, _Box.Bottom));
        }

        private static Vector2 Center(BoundingVolume _BVolume)
        {
            Vector2 min, max;
            GetBounds(_BVolume, out min, out max);
            return (min + max) / 2.0f;
        }

        private static bool ShapesOverlap(BoundingVolume _A, BoundingVolume _B, Vector2 _Offset)
        {
            if (_A.Type == BVType.BoundingSphere && _B.Type == BVType.BoundingSphere)
            {
                BoundingSphere a = (BoundingSphere)_A;
                BoundingSphere b = (BoundingSphere)_B;
                return (a.Center - (b.Center + _Offset)).LengthSquared() < (a.Size + b.Size) * (a.Size + b.Size);
            }
            if (_A.Type == BVType.BoundingSphere)
            {
                BoundingSphere a = (BoundingSphere)_A;
                return (ClosestPoint((BoundingBox)_B, a.Center - _Offset) - (a.Center - _Offset)).LengthSquared() < a.Size * a.Size;
            }
            if (_B.Type == BVType.BoundingSphere)
            {
                BoundingSphere b = (BoundingSphere)_B;
                return (ClosestPoint((BoundingBox)_A, b.Center + _Offset) - (b.Center + _Offset)).LengthSquared() < b.Size * b.Size;
            }
            // Deux boîtes : le rectangle commun suffit.
            return true;
        }

        // From A toward B: from A's centre for a sphere, from the nearest point of a box.
        private static Vector2 GeometricNormal(BoundingVolume _A, BoundingVolume _B, Vector2 _Offset)
        {
            Vector2 centerB = Center(_B) + _Offset;
            Vector2 normal = centerB - Center(_A);
            if (_A.Type == BVType.BoundingBox)
            {
                Vector2 fromBox = centerB - ClosestPoint((BoundingBox)_A, centerB);
                if (fromBox != Vector2.Zero)
                {
                    normal = fromBox;
                }
            }
            return normal;
        }
    }
}
