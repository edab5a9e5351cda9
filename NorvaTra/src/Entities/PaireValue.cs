/*
 * Holds two long values, v1 and v2, and has no further behavior.
 */
namespace NorvaTra.Entities
{
    public class PaireValue
    {
        public long v1 { get; set; }
        public long v2 { get; set; }
    }
}
