/*
 * Holds one alert for a user about a tank, with a separate send state and time for SMS, e-mail and
 * pop-up delivery. The nested enums give the level, send-state and channel codes.
 */
using System;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 提醒消息表
    /// </summary>
    [Serializable]
    public class WarningItem
    {
        /// <summary>
        /// Lower values are more severe, so filtering on WarningLevel &lt;= Warning (20) keeps
        /// Fatal, Error, Security and Warning but drops Notify.
        /// </summary>
        public enum MessageWarningLevel
        {
            Fatal = 0,
            Error = 10,
            Security = 12,
            Warning = 20,
            Notify = 21
        }

        /// <summary>
        /// SendFailed's 04 is plain decimal 4 in C#, so by value it falls between Sending (1) and
        /// SentSucess (10).
        /// </summary>
        public enum MessageSendState
        {
            NotSent = 0,
            Sending = 1,
            /// <summary>
            /// 发送成功
            /// </summary>
            SentSucess = 10,
            /// <summary>
            /// 发送失败
            /// </summary>
            SendFailed = 04
        }

        /// <summary>
        /// No member is 0, so an unset MessageType field holds a value with no name.
        /// </summary>
        public enum MessageType
        {
            SMS = 1,
            Email= 2
        }

        public int ID { get; set; }
        public int TankID { get; set; }
        /// <summary>
        /// Backing field for UserID; the property only reads and writes it.
        /// </summary>
        private int _userid;   

        /// <summary>
        /// 接受消息的用户ID
        /// </summary>
        public int UserID
        {
            get { return _userid; }
            set { _userid = value; }
        }

        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// An unset level defaults to 0, which reads as Fatal; the send-state properties likewise
        /// default to NotSent.
        /// </summary>
        public MessageWarningLevel WarningLevel { get; set; }
        public String MsgTitle { get; set; }

        /// <summary>
        /// 警告消息内容,不超过512个字符
        /// </summary>
        public String MsgContent { get; set; }

        /// <summary>
        /// 消息的MD5码 MD5(ID+CreatedDate+TankID+MessageContent)
        /// </summary>
        public String ContentMD5 { get; set; }


        public String MobileNo { get; set; }
        public String EmailAddr { get; set; }
        /// <summary>
        /// 短信发送状态
        /// </summary>
        public MessageSendState SMSSendState { get; set; }

        /// <summary>
        /// 短信发送时间
        /// </summary>
        public Nullable<DateTime> SMSSendDate { get; set; }
        /// <summary>
        /// 邮件发送状态
        /// </summary>
        public MessageSendState MailSendState { get; set; }

        /// <summary>
        /// 邮件发送时间
        /// </summary>
        public Nullable<DateTime> MailSendDate { get; set; }

        /// <summary>
        /// 消息推送状态
        /// </summary>
        public MessageSendState MsgPushState { get; set; }

        /// <summary>
        /// 消息推送时间=null标识未推送
        /// </summary>
        public Nullable<DateTime> MsgPopupDate { get; set; }

        public string tankName { get; set; }

        public string tankNo { get; set; }

        public string UserName { get; set; }

        public string LoginName { get; set; }

        public string MsgTag{ get; set; }
    }
}
