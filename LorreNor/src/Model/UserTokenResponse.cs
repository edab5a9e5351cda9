/*
 * Pairs a token string with the user's UserInfo; no logic.
 */
using NorvaTra.Entities;
namespace LorreNor.Model
{
    public class UserTokenResponse
    {
        public string token { get; set; }
        public UserInfo userInfo { get; set; }
    }
}
