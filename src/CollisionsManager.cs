/*
 * Holds bounding volumes in groups keyed by a collision id and answers overlap queries against one
 * group. The factory methods build a box or sphere for a sprite, create the group on first use and
 * queue the new volume for refresh; later changes are queued through BoundingVolumeToUpdate. Each
 * Collide call first brings the tested volume and the whole target group up to date, then asks
 * group members to test against it. One lazily created instance is shared through Singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
namespace Wave_me
{
    public class CollisionsManager
    {
        static CollisionsManager _mSingleton;
        public static CollisionsManager Singleton
        {
            get
            {
                if (_mSingleton == null)
                {
                    _mSingleton = new CollisionsManager();
                }
                return _mSingleton;
            }
        }



        /// <summary>
        /// One entry per collision id; lookups scan it in order, so their cost grows with the
        /// number of distinct ids.
        /// </summary>
        List<BVolumeList> _mBVolumeLists = new List<BVolumeList>();

        /// <summary>
        /// The new box is added to its group and queued, so the next Collide on that group
        /// refreshes it before testing.
        /// </summary>
        public BoundingBox GetNewBoundingBox(uint _CollisionId, Sprite _Spr, Vector2 _Position, Vector2 _Size)
        {
            BoundingBox _NewBB;

            _NewBB = new BoundingBox(_CollisionId, _Spr, _Position, _Size);

            BVolumeList _List = GetList(_CollisionId);
            if (_List == null)
            {
                _List = new BVolumeList();
                _List.CollisionId = _CollisionId;
                _mBVolumeLists.Add(_List);
            }

            _List.List.Add(_NewBB);
            BoundingVolumeToUpdate(_NewBB);
            return _NewBB;
        }
        /// <summary>
        /// Covers the sprite's full Width by Height, starting at the zero offset.
        /// </summary>
        public BoundingBox GetNewBoundingBox(uint _CollisionId, Sprite _Spr)
        {
            return GetNewBoundingBox(_CollisionId, _Spr, Vector2.Zero, new Vector2(_Spr.Width, _Spr.Height));
        }
        public BoundingSphere GetNewBoundingSphere(uint _CollisionId, Sprite _Spr, Vector2 _Position, float _Ray)
        {
            BoundingSphere _NewBS;

            _NewBS = new BoundingSphere(_CollisionId, _Spr, _Position, _Ray);

            BVolumeList _List = GetList(_CollisionId);
            if (_List == null)
            {
                _List = new BVolumeList();
                _List.CollisionId = _CollisionId;
                _mBVolumeLists.Add(_List);
            }

            _List.List.Add(_NewBS);
            BoundingVolumeToUpdate(_NewBS);
            return _NewBS;
        }
        /// <summary>
        /// Centers the sphere at half the sprite size with a radius of half the shorter side; a 64
        /// by 32 sprite gives center (32, 16) and radius 16.
        /// </summary>
        public BoundingSphere GetNewBoundingSphere(uint _CollisionId, Sprite _Spr)
        {
            return GetNewBoundingSphere(_CollisionId, _Spr, _Spr.Size / 2f, Math.Min(_Spr.Width / 2f, _Spr.Height / 2f));
        }

        /// <summary>
        /// The volume's id must already have a group, as it does for volumes made by the factory
        /// methods above; a null volume is ignored.
        /// </summary>
        public void DeleteBoundingVolume(BoundingVolume _BVolume)
        {
            if (_BVolume == null) { return; }
            GetList(_BVolume.CollisionId).DeleteBoundingVolume(_BVolume);
        }

        public void BoundingVolumeToUpdate(BoundingVolume _BVolume)
        {
            if (_BVolume != null)
            {
                GetList(_BVolume.CollisionId).BoundingVolumeToUpdate(_BVolume);
            }
        }
        public void BoundingVolumeUpdated(BoundingVolume _BVolume)
        {
            if (_BVolume != null)
            {
                GetList(_BVolume.CollisionId).BoundingVolumeUpdated(_BVolume);
            }
        }

        /// <summary>
        /// Linear search over the groups; returns null when no volume with that id has been created
        /// yet.
        /// </summary>
        private BVolumeList GetList(uint _CollisionId)
        {
            IEnumerator<BVolumeList> _Ator = _mBVolumeLists.GetEnumerator();

            _Ator.Reset();
            while (_Ator.MoveNext())
            {
                if (_Ator.Current.CollisionId == _CollisionId)
                {
                    return _Ator.Current;
                }
            }
            return null;
        }

        /// <summary>
        /// Flushes pending refreshes first so stale bounds are not tested, then returns the first
        /// group member, in insertion order, that reports an overlap with _BVolume moved by
        /// _Offset. Returns null for a null volume, an unknown id or no hit.
        /// </summary>
        public BoundingVolume Collide(BoundingVolume _BVolume, uint _CollisionId, Vector2 _Offset, bool _PreciseA, bool _PreciseB)
        {
            if (_BVolume == null) { return null; }
            BVolumeList _Bvl = GetList(_CollisionId);
            if (_Bvl == null) { return null; }
            if (_BVolume.NeedUpdate)
            {
                _BVolume.Update(true);
            }
            _Bvl.Update();


            IEnumerator<BoundingVolume> _Ator = _Bvl.List.GetEnumerator();

            _Ator.Reset();
            while (_Ator.MoveNext())
            {
                // Skips the tested volume itself when it belongs to the queried group, so it never
                // reports a collision with itself.
                if (_Bvl.CollisionId == _CollisionId && _Ator.Current == _BVolume) { continue; }
                if (_Ator.Current.Collide(_BVolume, _Offset, _PreciseA, _PreciseB))
                {
                    
                    return _Ator.Current;
                    
                }
             }

            return null;
        }
        public BoundingVolume Collide(BoundingVolume _BVolume, uint _CollisionId, Vector2 _Offset)
        {
            return Collide(_BVolume, _CollisionId, _Offset, false, false);
        }
        public BoundingVolume Collide(BoundingVolume _BVolume, uint _CollisionId)
        {
            return Collide(_BVolume, _CollisionId, Vector2.Zero, false, false);
        }

        /// <summary>
        /// Tests the sprite's own BVolume; a sprite without one gives null through the null check
        /// in the volume overload.
        /// </summary>
        public BoundingVolume Collide(Sprite _Spr, uint _CollisionId, Vector2 _Offset, bool _PreciseA, bool _PreciseB)
        {
            return Collide(_Spr.BVolume, _CollisionId, _Offset, _PreciseA, _PreciseB);
        }
        public BoundingVolume Collide(Sprite _Spr, uint _CollisionId, Vector2 _Offset)
        {
            return Collide(_Spr, _CollisionId, _Offset, false, false);
        }
        public BoundingVolume Collide(Sprite _Spr, uint _CollisionId)
        {
            return Collide(_Spr, _CollisionId, Vector2.Zero, false, false);
        }

        /// <summary>
        /// Unlike the overload above, this one tests every member instead of stopping at the first
        /// hit, so each overlapping member can add normals to _Normals, which is cleared on entry;
        /// the volume returned is the first member that reported a hit.
        /// </summary>
        public BoundingVolume Collide(BoundingVolume _BVolume, uint _CollisionId, Vector2 _Offset, bool _PreciseA, bool _PreciseB, ref List<NormalResult> _Normals)
        {

            if (_BVolume == null) { return null; }
            BVolumeList _Bvl = GetList(_CollisionId);
            if (_Bvl == null) { return null; }
            if (_BVolume.NeedUpdate)
            {
                _BVolume.Update(true);
            }
            _Bvl.Update();

            BoundingVolume _ReturnedBVolume = null;
            _Normals.Clear();

            IEnumerator<BoundingVolume> _Ator = _Bvl.List.GetEnumerator();

            _Ator.Reset();
            while (_Ator.MoveNext())
            {
                if (_Bvl.CollisionId == _CollisionId && _Ator.Current == _BVolume) { continue; }
                if (_Ator.Current.Collide(_BVolume, _Offset, _PreciseA, _PreciseB, ref _Normals))
                {
                   
                    if (_ReturnedBVolume == null)
                    {
                        _ReturnedBVolume = _Ator.Current;
                    }
                }

            }

            // Walks backward so RemoveAt does not shift entries not yet visited; zero normals
            // carry no direction and are removed, and Normalize is called on the rest.
            for (int n = _Normals.Count - 1; n >= 0; --n)
            {
                if (_Normals[n].Normal.X != 0 || _Normals[n].Normal.Y != 0)
                {
                    _Normals[n].Normal.Normalize();
                }
                else
                {
                    _Normals.RemoveAt(n);
                }
            }
            // A hit counts only if a non-zero normal survived: a single hit whose only normal is
            // (0, 0) empties the list and yields null even though a member overlapped.
            if (_Normals.Count > 0)
            {
                return _ReturnedBVolume;
            }
            else
            {
                return null;
            }
        }
        public BoundingVolume Collide(BoundingVolume _BVolume, uint _CollisionId, Vector2 _Offset, ref List<NormalResult> _Normals)
        {
            return Collide(_BVolume, _CollisionId, _Offset, false, false, ref _Normals);
        }
        public BoundingVolume Collide(BoundingVolume _BVolume, uint _CollisionId, ref List<NormalResult> _Normals)
        {
            return Collide(_BVolume, _CollisionId, Vector2.Zero, false, false, ref _Normals);
        }

        /// <summary>
        /// Forwards the sprite's BVolume; _Normals is filled as in the volume overload.
        /// </summary>
        public BoundingVolume Collide(Sprite _Spr, uint _CollisionId, Vector2 _Offset, bool _PreciseA, bool _PreciseB, ref List<NormalResult> _Normals)
        {
            return Collide(_Spr.BVolume, _CollisionId, _Offset, _PreciseA, _PreciseB, ref _Normals);
        }
        public BoundingVolume Collide(Sprite _Spr, uint _CollisionId, Vector2 _Offset, ref List<NormalResult> _Normals)
        {
            return Collide(_Spr, _CollisionId, _Offset, false, false, ref _Normals);
        }
        public BoundingVolume Collide(Sprite _Spr, uint _CollisionId, ref List<NormalResult> _Normals)
        {
            return Collide(_Spr, _CollisionId, Vector2.Zero, false, false, ref _Normals);
        }
    }
}
