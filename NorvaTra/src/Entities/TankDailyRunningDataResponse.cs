/*
 * Specialises ResponseMessage for TankDailyRunningData and adds no members.
 */
using NorvaTra.Query;

namespace NorvaTra.Entities
{
    public class TankDailyRunningDataResponse : ResponseMessage<TankDailyRunningData>
    {
    }
}
