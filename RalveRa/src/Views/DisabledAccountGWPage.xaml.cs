/*
 * Page tied to DisabledAccountRenderViewModel that loads its XAML layout and hides the navigation
 * bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.UI.Views;
using Xamarin.Forms.Xaml;

using RalveRa.ViewModels;

namespace RalveRa.Views
{
	public partial class DisabledAccountGWPage : Xamarin.Forms.Clinical6.UI.Views.BaseContentPage<DisabledAccountRenderViewModel>
	{
        public DisabledAccountGWPage()
		{
			this.InitializeComponent();
		    // Hides the bar only when this page is shown inside a NavigationPage.
		    NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
