/*
 * Holds a parsed address as three level strings and a full string, and reports whether parsing
 * found anything.
 */
namespace NorvaTra.Entities
{
    /// <summary>
    /// 地址解析对象
    /// </summary>
    public class AddressItem
    {
        public string addrUnitLevel1 = "";
        public string addrUnitLevel2 = "";
        public string addrUnitLevel3 = "";
        public string addrUnitFull = "";
        public bool isOk()
        {
            // Only the three levels count; a filled addrUnitFull alone still gives false.
            if (addrUnitLevel1.Length > 0 
                || addrUnitLevel2.Length > 0 
                || addrUnitLevel3.Length > 0)
                return true;
            return false;
        }
    }
}
