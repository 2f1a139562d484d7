// Stand-in for the platform library Xamarin.Forms.Clinical6 (not served): the base view model, its
// navigation by view model and the action type that the pages bind.
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Clinical6.UI.Views;

namespace Xamarin.Forms.Clinical6.Core.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string AppVersion => "Version " + Application.Current.GetType().Assembly.GetName().Version.ToString(3);

        public ICommand OnPolicyCommand { get; } = new Command(() => Device.OpenUri(new Uri(EnvironmentConfig.PrivacyPolicyUrl)));

        public ViewModelNavigation Navigation { get; } = new ViewModelNavigation();

        // Receives what the page was opened with.
        public virtual void Init(object parameter)
        {
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ViewModelNavigation
    {
        static INavigation Stack => Application.Current.MainPage.Navigation;

        // Opens the page of a view model: the app's page that derives from BaseContentPage<viewModelType>.
        public async Task Push(Type viewModelType, object parameter = null)
        {
            var pageType = Application.Current.GetType().Assembly.GetTypes()
                .Single(type => type.BaseType != null && type.BaseType.IsGenericType
                    && type.BaseType.GetGenericTypeDefinition() == typeof(BaseContentPage<>)
                    && type.BaseType.GetGenericArguments()[0] == viewModelType);
            var page = (Page)Activator.CreateInstance(pageType);
            ((BaseViewModel)page.BindingContext).Init(parameter);
            await Stack.PushAsync(page);
        }

        public Task Pop() => Stack.PopAsync();

        public Task PopToRoot() => Stack.PopToRootAsync();
    }

    public class ViewModelAction : INotifyPropertyChanged
    {
        readonly Func<Task> _action;
        bool _isBusy;

        public ViewModelAction(Func<Task> action)
        {
            _action = action;
            Command = new Command(async () => await Run());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand Command { get; }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set
            {
                _isBusy = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBusy)));
            }
        }

        public async Task Run()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                await _action();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
