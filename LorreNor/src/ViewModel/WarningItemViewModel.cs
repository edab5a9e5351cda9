/*
 * Wraps a warning record and exposes its date, tag, tank name and content as strings for binding.
 */
using NorvaTra.Entities;
using Plugin.XControlLib;

namespace LorreNor.ViewModel
{
    public class WarningItemViewModel : BaseViewModel
    {
        public WarningItem Message
        {
            get;set;
        }
        public string CreateDateString
        {
            get
            {
                // Message must be set before any of these getters run, or they throw
                // NullReferenceException. The date is shown to the minute.
                return Message.CreatedDate.ToString("yyyy-MM-dd HH:mm");
            }
        }
        public string TagsString
        {
            get
            {
                return Message.MsgTag;
            }
        }
        public string TitleString
        {
            get
            {
                return Message.tankName;
            }
        }
        public string ContentString
        {
            get
            {
                return Message.MsgContent;
            }
        }
    }
}
