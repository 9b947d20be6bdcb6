/*
 * Names the two collision shapes; the collision tests read a volume's Type to decide whether to
 * treat it as a sphere or a box.
 */
namespace Wave_me
{
    public enum BVType
    {
        BoundingBox,
        BoundingSphere
    }
}
