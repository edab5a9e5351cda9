/*
 * Defines tank kinds, with aliases on the same values, and liquid-level states.
 */
namespace NorvaTra.Entities
{
    public enum TankModelType
    {
        Vertical = 0,
        Horizontal = 1,
        Spherical = 2,
        TankForCar = 3,
        VerticalWithFlatBottom = 4,
        ISOTankBox = 5,
        TubeBox = 6, // 管束箱
        VirtualBox = 100, // 虚拟罐箱
        // Names the dashboard reads, for the kinds above
        Fixed = Vertical,
        Portable = Horizontal,
        Semitrailer = Spherical,
        FixIntelligent = VerticalWithFlatBottom,
        TankBox = ISOTankBox,
        CarBoxOnly = TankForCar,
        Virtual = VirtualBox,
    }
    /// <summary>
    /// Unknown is 0, the value of an unset field.
    /// </summary>
    public enum LiquidLevel
    {
        Unknown = 0,
        Empty = 1 ,
        Full = 2,
        Critical = 3,
        OrderLevel = 4,
        Normal = 10,
    }
}
