/*
 * Plain data for a user: names, class id and path, token, id and contact details, with no logic.
 */
namespace LorreNor.Model
{
    public class UserData
    {
        public string UserName { get; set; }
        public int UserClassID { get; set; }
        public string LoginName { get; set; }
        public string UserClassPath { get; set; }
        public string Token { get; set; }
        public int Id { get; set; }
        public string MobileNo { get; set; }
        public string EmailAddr { get; set; }
    }
}
