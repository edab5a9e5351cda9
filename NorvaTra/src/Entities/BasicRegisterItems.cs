/*
 * Plain data holders for register readings. BasicRegisterItems groups ten nullable float and int
 * values, and ExtendsRegisterItems holds a larger set that includes GPS coordinates stored as
 * ints, three extra pressures and two groups of vacuum fields. Neither class has behavior, and
 * every property is an auto-property. The nullable types let a reading that is absent stay null
 * instead of reading as zero.
 */
namespace NorvaTra.Entities
{
    public class BasicRegisterItems
    {

        public float? DQCYZ { get; set; }
        public float? RJBFB { get; set; }
        public int? DQRJ { get; set; }
        public float? ZL { get; set; }
        public int? GD { get; set; }
        public float? YL { get; set; }
        public float? WD { get; set; }
        public int? JZ_CGLX { get; set; }
        public float? GZM { get; set; }
        public float? CGQZT { get; set; }
    }


    public class ExtendsRegisterItems
    {
        /// <summary>
        /// XHQD is the only non-nullable property in this class, so it reads 0 when it was never
        /// set, unlike the properties around it.
        /// </summary>
        public int XHQD { get; set; }
        public int? LLJ_GKLL { get; set; }
        public int? LLJ_WD { get; set; }
        public int? LLJ_BKLL { get; set; }
        public int? LLJ_BKTJZL { get; set; }
        public int? LLJ_YL { get; set; }
        public int? GPSLontitude { get; set; }
        public int? GPSLatitude { get; set; }
        public float? WD1 { get; set; }
        public float? WD2 { get; set; }
        public float? WD3 { get; set; }
        public float? DCDLBFB { get; set; }
        public float? DCNBWD { get; set; }
        public int? DCDQDY { get; set; }
        public float? DCRL { get; set; }
        public float? DCDQRL { get; set; }
        public float? DQCDDL { get; set; }
        public float? GZQD { get; set; }
        public float? XLBJ { get; set; }
        public int? DATE { get; set; }
        public int? TIME { get; set; }
        public float? ExPressure1 { get; set; }
        public float? ExPressure2 { get; set; }
        public float? ExPressure3 { get; set; }

        /// <summary>
        /// The A and B vacuum groups use the same four suffixes (Status, MaxUseMonths, Value and
        /// Rate), and each one is held as a nullable float.
        /// </summary>
        public  float? VacuumAStatus{ get; set; }
        public  float? VacuumAMaxUseMonths { get; set; }
        public  float? VacuumAValue { get; set; }
        public  float? VacuumARate { get; set; }
        public  float? VacuumBStatus { get; set; }
        public  float? VacuumBMaxUseMonths { get; set; }
        public  float? VacuumBValue { get; set; }
        public  float? VacuumBRate { get; set; }

    }
}
