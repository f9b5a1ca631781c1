/*
 * Steps of a sign-up flow in declared order, from name entry through email, mobile and password
 * checks to a congratulations step; the values run 0 to 8.
 */
namespace Pelritro.Mobile.LorlaRex.TheApp.Controls
{
    public enum StepMeanings
    {
        FirstNameAndLastName,
        Email,
        VerifiEmail,
        MobileNumber,
        VerifyMobileNumber,
        Password,
        VerifyEmail,
        OccupationPrivacyAndTerms,
        Congratulations
    }
}
