/*
 * Records a link between a container object and a passenger object, each given by a type code and
 * an ID, plus who created and who ended the link, and when; the unbinding fields are nullable.
 */
using System;

namespace NorvaTra.Entities.MovingObj
{
    public class ObjBinding
    {
        public int ContainerType { get; set; }
        public int ContainerID { get; set; }
        public int PassengerType { get; set; }
        public int PassengerID { get; set; }
        public DateTime BindingDate { get; set; }
        public int BindingUserID { get; set; }
        public bool Valid { get; set; }
        public string BindingMemo { get; set; }
        public DateTime? UnbindingDate { get; set; }
        public string UnbindingMemo { get; set; }
        public int? UnbindingUserID { get; set; }
        public bool? IsMain { get; set; }
    }
}
