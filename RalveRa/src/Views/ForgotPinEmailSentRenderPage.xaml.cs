/*
 * Builds the page from its XAML layout, typed on ForgotPinEmailSentViewModel through
 * BaseContentPage, and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.Core.ViewModels;
using Xamarin.Forms.Clinical6.UI.Views;

namespace RalveRa.Views
{
    public partial class ForgotPinEmailSentRenderPage : BaseContentPage<ForgotPinEmailSentViewModel>
    {
        public ForgotPinEmailSentRenderPage()
        {
            InitializeComponent();
            // This attached setting is read only when a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
