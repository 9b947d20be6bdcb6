/*
 * Keeps the bounding volumes of one collision group plus a queue of those waiting for a refresh.
 * BoundingVolumeToUpdate queues a volume, Update refreshes every queued volume, clears its
 * NeedUpdate flag and empties the queue, and DeleteBoundingVolume drops a volume from both lists.
 */
using System.Collections.Generic;

namespace Wave_me
{
    public class BVolumeList
    {
        public uint CollisionId;


        public List<BoundingVolume> List = new List<BoundingVolume>();
        public List<BoundingVolume> UpdateList = new List<BoundingVolume>();


        public void BoundingVolumeToUpdate(BoundingVolume _BVolume)
        {
            // The NeedUpdate flag keeps a volume from being queued twice between two Update calls;
            // the flag is set whether or not the volume was added.
            if (!_BVolume.NeedUpdate)
            {
                UpdateList.Add(_BVolume);
            }
            _BVolume.NeedUpdate = true;
        }
        public void BoundingVolumeUpdated(BoundingVolume _BVolume)
        {
            UpdateList.Remove(_BVolume);
        }

        public void Update()
        {
            IEnumerator<BoundingVolume> _Ator = UpdateList.GetEnumerator();

            _Ator.Reset();
            while (_Ator.MoveNext())
            {
                _Ator.Current.Update();
                _Ator.Current.NeedUpdate = false;
            }
            UpdateList.Clear();
        }

        public void DeleteBoundingVolume(BoundingVolume _BVolume)
        {
            List.Remove(_BVolume);

            if (_BVolume.NeedUpdate)
            {
                UpdateList.Remove(_BVolume);
            }
        }
    }
}
