using Pelritro.Mobile.LorlaRex.TheApp.Controls;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    /// <summary>One page of the sign-up wizard.</summary>
    public class Step
    {
        public StepMeanings Meaning { get; set; }
        public bool IsPatient { get; set; }
        public MyRegisterViewModel ParentViewModel { get; set; }
    }

    /// <summary>One page of the password recovery wizard.</summary>
    public class RecoveryStep
    {
        public int PasswordRecoveryStep { get; set; }
        public PasswordRecoveryViewModel ParentViewModel { get; set; }
    }
}
