namespace NorvaTra.Entities
{
    public enum ResourceDefine
    {
        Unknown = 0,
        SystemUserGroup = 1,
        NormalUserGroup = 2,
        CustomUserGroup = 3,
        CarYard = 5,
        StockYard = 6,
        LNGTerminal = 7,
        LiquidSource = 8,
        Dock = 10,
        /// <summary>
        /// Values at or below MAX_USERCLASS_TYPE are user classes; moving objects and tanks are
        /// numbered above it.
        /// </summary>
        MAX_USERCLASS_TYPE = 20,
        Ship = 21,
        Train = 22,
        TankTruck = 23,
        NormalTank = 31,
        TankBox = 32
    }
}
