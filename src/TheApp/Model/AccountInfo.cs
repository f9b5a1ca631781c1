/*
 * Account record kept after login, built from the backend profile. FromUserProfileDto copies the
 * token and names, and refuses to build a record without a token.
 */
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Model
{
    public class AccountInfo
    {
        public string Token { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }

        public static AccountInfo FromUserProfileDto(UserProfileDto profile)
        {
            if (string.IsNullOrEmpty(profile?.Token))
                return null;
            return new AccountInfo { Token = profile.Token, Name = profile.FirstName, Surname = profile.LastName };
        }
    }
}
