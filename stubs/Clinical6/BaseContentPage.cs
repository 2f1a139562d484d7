// Stand-in for the platform library Xamarin.Forms.Clinical6 (not served): the base page of the app's pages.
namespace Xamarin.Forms.Clinical6.UI.Views
{
    public class BaseContentPage<T> : ContentPage where T : class, new()
    {
        public static readonly BindableProperty NavBarColorProperty =
            BindableProperty.Create(nameof(NavBarColor), typeof(Color), typeof(BaseContentPage<T>), Color.Default);

        public static readonly BindableProperty NavBarTextColorProperty =
            BindableProperty.Create(nameof(NavBarTextColor), typeof(Color), typeof(BaseContentPage<T>), Color.Default);

        public BaseContentPage()
        {
            ViewModel = new T();
            BindingContext = ViewModel;
        }

        public T ViewModel { get; }

        public Color NavBarColor
        {
            get { return (Color)GetValue(NavBarColorProperty); }
            set { SetValue(NavBarColorProperty, value); }
        }

        public Color NavBarTextColor
        {
            get { return (Color)GetValue(NavBarTextColorProperty); }
            set { SetValue(NavBarTextColorProperty, value); }
        }
    }
}
