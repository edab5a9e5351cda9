/*
 * Station status; Offline is 0, the default of an unset field.
 */
namespace NorvaTra.Entities
{
    public enum StationState
    {
        Unknown = -1,
        Offline = 0,
        Normal = 1,
    }

}
