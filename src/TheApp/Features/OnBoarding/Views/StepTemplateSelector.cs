/*
 * Picks the data template for each sign-up step from the step's Meaning, choosing among the five
 * templates set on this selector's properties.
 */
using Xamarin.Forms;
using Pelritro.Mobile.LorlaRex.TheApp.Controls;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views
{
    /// <summary>
    /// Shows each sign-up step through the template of its meaning.
    /// </summary>
    public class StepTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Names { get; set; }
        public DataTemplate Email { get; set; }
        public DataTemplate MobileNumber { get; set; }
        public DataTemplate VerifyMobileNumber { get; set; }
        public DataTemplate Password { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be Step objects, or the cast throws InvalidCastException. Any meaning
            // without its own case falls to the default and uses the Names template.
            switch (((Step)item).Meaning)
            {
                case StepMeanings.Email: return Email;
                case StepMeanings.MobileNumber: return MobileNumber;
                case StepMeanings.VerifyMobileNumber: return VerifyMobileNumber;
                case StepMeanings.Password: return Password;
                default: return Names;
            }
        }
    }
}
