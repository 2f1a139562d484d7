// Stand-in for the platform library Xamarin.Forms.Clinical6 (not served): the forgot-PIN view models.
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Clinical6SDK;

namespace Xamarin.Forms.Clinical6.Core.ViewModels
{
    public class ForgotPinEnterEmailViewModel : BaseViewModel
    {
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        static readonly Color ErrorBorderColor = Color.FromHex("#CF5A5E");

        string _emailAddress;
        bool _emailError;
        string _emailErrorMessage;
        Color _emailErrorMatBorderColor = Color.Silver;

        public ForgotPinEnterEmailViewModel()
        {
            CheckEmailAction = new ViewModelAction(CheckEmail);
            OnCloseCommand = new Command(async () => await Navigation.Pop());
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                SetProperty(ref _emailAddress, value);
                OnPropertyChanged(nameof(CanSend));
            }
        }

        public bool CanSend => !string.IsNullOrWhiteSpace(EmailAddress);

        public bool EmailError
        {
            get { return _emailError; }
            set { SetProperty(ref _emailError, value); }
        }

        public string EmailErrorMessage
        {
            get { return _emailErrorMessage; }
            set { SetProperty(ref _emailErrorMessage, value); }
        }

        public Color EmailErrorMatBorderColor
        {
            get { return _emailErrorMatBorderColor; }
            set { SetProperty(ref _emailErrorMatBorderColor, value); }
        }

        public ViewModelAction CheckEmailAction { get; }

        public ICommand OnCloseCommand { get; }

        async Task CheckEmail()
        {
            var address = EmailAddress?.Trim();
            EmailErrorMessage = !CanSend ? "Please enter your email address."
                : !EmailPattern.IsMatch(address) ? "Please enter a valid email address." : null;
            EmailError = EmailErrorMessage != null;
            EmailErrorMatBorderColor = EmailError ? ErrorBorderColor : Color.Silver;
            if (EmailError)
                return;

            await new Clinical6Instance { BaseUrl = EnvironmentConfig.ApiRoot }.ResetPassword(address);
            await Navigation.Push(typeof(ForgotPinEmailSentViewModel));
        }
    }

    public class ForgotPinEmailSentViewModel : BaseViewModel
    {
        public ForgotPinEmailSentViewModel()
        {
            NextPage = new ViewModelAction(() => Navigation.PopToRoot());
        }

        // Back to the root page, where sign-in starts.
        public ViewModelAction NextPage { get; }
    }
}
