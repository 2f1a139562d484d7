/*
 * View models for the account-state pages. The expired-password one has an action that opens the
 * page of ForgotPinEnterEmailViewModel; the disabled and withdrawn ones add nothing to
 * BaseViewModel.
 */
using Xamarin.Forms.Clinical6.Core.ViewModels;

namespace RalveRa.ViewModels
{
    public class PasswordExpiredRenderViewModel : BaseViewModel
    {
        public PasswordExpiredRenderViewModel()
        {
            ResetPasswordAction = new ViewModelAction(() => Navigation.Push(typeof(ForgotPinEnterEmailViewModel)));
        }

        public ViewModelAction ResetPasswordAction { get; }
    }

    public class DisabledAccountRenderViewModel : BaseViewModel
    {
    }

    public class WithdrawnAccountRenderViewModel : BaseViewModel
    {
    }
}
