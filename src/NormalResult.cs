/*
 * One contact of a collision test with normals: Id is the kind read from the normal map (0 wall,
 * 1 traversable wall, 2 flow, 3 special wall) and Normal the summed normal of that kind, which
 * CollisionsManager normalizes in place.
 */
using Microsoft.Xna.Framework;

namespace Wave_me
{
    public class NormalResult
    {
        public int Id;
        public Vector2 Normal;

        public NormalResult(int _Id, Vector2 _Normal)
        {
            Id = _Id;
            Normal = _Normal;
        }
    }
}
