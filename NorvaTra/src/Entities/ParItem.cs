/*
 * Parameter entries and their grouping. ParItem holds one entry's type, value and text, plus two
 * optional special value/text pairs. ParItemGroup keeps a list of entries of one type and offers a
 * lookup by text.
 */
using System.Collections.Generic;

namespace NorvaTra.Entities
{
    public class ParItem
    {
        public string itemType { get; set; }
        public string innerValue { get; set; }
        public string itemText { get; set; }
        public string dateType { get; set; }
        public string specialValue1 { get; set; }
        public string specialText1 { get; set; }
        public string specialValue2 { get; set; }
        public string specialText2 { get; set; }
        /// <summary>
        /// Shows the text followed by its value in brackets; for example, "High" with "5" gives
        /// "High(5)". A null text gives "", and a null value gives "High()".
        /// </summary>
        public string specialShow1 { get { return ((specialText1 != null) ? (specialText1 + "(" + specialValue1 + ")") : ""); } }
        public string specialShow2 { get { return ((specialText2 != null) ? (specialText2 + "(" + specialValue2 + ")") : ""); } }

        public string itemMemo { get; set; }

        public ParItem oldItem { get; set; }

    }

    public class ParItemGroup
    {
        public string itemType { get; set; }
        public string valueType { get; set; }
        public List<ParItem> parList { get; set; }

        /// <summary>
        /// Returns the first entry whose itemText equals code. Returns null when the list is null,
        /// empty or has no match. Calling Equals on a null itemText throws.
        /// </summary>
        public ParItem GetParItemByCode(string code)
        {
            if (parList == null || parList.Count == 0) return null;
            foreach (var item in parList)
            {
                if (item.itemText.Equals(code))
                {
                    return item;
                }
            }
            return null;
        }

        
    }
}
