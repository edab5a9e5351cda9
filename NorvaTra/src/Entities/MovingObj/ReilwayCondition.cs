using System;
using System.Collections.Generic;
using NorvaTra.Query;

namespace NorvaTra.Entities.MovingObj
{
    /// <summary>
    /// Inherits paging from PageCondition; null dates and a null status list leave that filter
    /// unset.
    /// </summary>
    public class ReilwayCondition: PageCondition
    {
        public string QDFZ { get; set; }
        public string QDDZ { get; set; }
        public DateTime? QDZWSJ_Begin { get; set; }
        public DateTime? QDZWSJ_End { get; set; }
        /// <summary>
        /// A null list and an empty list are different values; nothing here makes them equal.
        /// </summary>
        public List<int> statusValues { get; set; }
        public string keyword { get; set; }
    }
}
