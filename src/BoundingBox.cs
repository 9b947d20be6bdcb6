/*
 * An axis-aligned collision rectangle on a sprite. Position and size are given in the sprite's
 * texture pixels; Update turns them into a world rectangle that follows the sprite's Position,
 * Origin and Scale, the way BoundingSphere places its centre.
 */
using Microsoft.Xna.Framework;

namespace Wave_me
{
    public class BoundingBox : BoundingVolume
    {
        private Vector2 _mPosition;
        private Vector2 _mSize;

        private Vector2 _mWorldPosition;
        private Vector2 _mWorldSize;

        public BoundingBox(uint _CollisionId, Sprite _Spr, Vector2 _Position, Vector2 _Size)
            : base(BVType.BoundingBox, _CollisionId, _Spr)
        {
            _mPosition = _Position;
            _mSize = _Size;
        }

        public float Left
        {
            get { return _mWorldPosition.X; }
        }

        public float Right
        {
            get { return _mWorldPosition.X + _mWorldSize.X; }
        }

        public float Top
        {
            get { return _mWorldPosition.Y; }
        }

        public float Bottom
        {
            get { return _mWorldPosition.Y + _mWorldSize.Y; }
        }

        public override void Update()
        {
            _mWorldPosition = (_mPosition * _mSpr.Scale) + _mSpr.Position - (_mSpr.Origin * _mSpr.Scale);
            _mWorldSize = _mSize * _mSpr.Scale;
        }

        public bool Contains(Vector2 _Point)
        {
            return _Point.X >= Left && _Point.X < Right && _Point.Y >= Top && _Point.Y < Bottom;
        }

        public override bool Collide(BoundingVolume _BVolume, Vector2 _Offset, bool _PreciseA, bool _PreciseB)
        {
            return Collide(this, _BVolume, _Offset, _PreciseA, _PreciseB);
        }

        public override bool Collide(BoundingVolume _BVolume, Vector2 _Offset, bool _PreciseA, bool _PreciseB, ref System.Collections.Generic.List<NormalResult> _Normals)
        {
            return Collide(this, _BVolume, _Offset, _PreciseA, _PreciseB, ref _Normals);
        }
    }
}
