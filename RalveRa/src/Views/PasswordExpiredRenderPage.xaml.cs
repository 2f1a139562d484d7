/*
 * Code-behind for a page bound to PasswordExpiredRenderViewModel that builds its XAML layout and
 * hides the navigation bar.
 */
namespace RalveRa.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Clinical6.UI.Views;
    using RalveRa.ViewModels;

    public partial class PasswordExpiredRenderPage : BaseContentPage<PasswordExpiredRenderViewModel>
    {
        public PasswordExpiredRenderPage()
        {
            InitializeComponent();
            // When shown inside a NavigationPage, no title bar or back button appears.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
