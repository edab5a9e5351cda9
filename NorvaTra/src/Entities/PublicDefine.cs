/*
 * Maps a liquid medium index to its short display name.
 */
namespace NorvaTra.Entities
{
    public class PublicDefine
    {
        /// <summary>
        /// Converts the index to its string form so that both overloads share one table; for
        /// example, 3 becomes "3" and returns "LAr".
        /// </summary>
        public static string GetLiquidNameByIndex(int idx)
        {
            return GetLiquidNameByIndex(idx.ToString());
        }

        /// <summary>
        /// The strings "0" through "7" map to eight names. Any other value, including "8", "-1" or
        /// null, falls to the default and yields "N/A".
        /// </summary>
        public static string GetLiquidNameByIndex(string idx)
        {
            switch (idx)
            {
                case "0":
                    return "LNG";
                case "1":
                    return "LOX";
                case "2":
                    return "LIN";
                case "3":
                    return "LAr";
                case "4":
                    return "LCO2";
                case "5":
                    return "GH2";
                case "6":
                    return "CNG";
                case "7":
                    return "He";
                default:
                    return "N/A";

            }
        }
    }
}
