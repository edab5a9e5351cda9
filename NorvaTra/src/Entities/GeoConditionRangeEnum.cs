/*
 * Shape kinds for a geographic range; Circle and Box share one value and cannot be told apart.
 */
namespace NorvaTra.Entities
{
    public enum GeoConditionRangeEnum
    {
        Circle = 1, // 即Box类型
        Box = 1,
        Polygon = 2,
    }
}
