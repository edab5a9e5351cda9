/*
 * Defines the enums for an order's state, its kind of job and a tank box's place within an order.
 */
using NorvaTra.Entities.MovingObj;
using NorvaTra.Entities.Station;
using NorvaTra.Query;

namespace NorvaTra.Entities
{
    /// <summary>
    /// Failure and unknown states are negative, so state &gt;= 0 keeps only NotReady through
    /// Finished.
    /// </summary>
    public enum OrderState
    {
        Unknown = -100,
        ConfirmFailed = -10,
        Deleted = -1,
        NotReady = 0,
        WaitingConfirm = 1,
        Confirmed = 2,
        Scheduled = 10,
        OnTheWay = 30,
        Finished = 100,
    }
    /// <summary>
    /// Shares its name with NorvaTra.Query.OrderType; files importing both namespaces must qualify
    /// which one they mean.
    /// </summary>
    public enum OrderType
    {
        Unknown = -1,
        TankBoxCarriage = 1,
        EmptyTankBox2Terminal = 2,
        FullTankBox2Terminal = 3,
        EmptyTankRecovery = 4,
    }
    /// <summary>
    /// Unknown is 0, an unset field's default; InTargetYard is 100, above locations 1 to 7.
    /// </summary>
    public enum TankBoxStateInOrder
    {
        Error = -1,
        Unknown = 0,
        InBeginYard = 1,
        UnTheTruck = 2,
        UnTheShip = 3,
        UnTheTrain = 4,
        InTheStock = 5,
        InTheTransStation = 6,
        InTerminal = 7,
        InTargetYard = 100,
    }
}
