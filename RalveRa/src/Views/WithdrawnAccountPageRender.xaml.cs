/*
 * A compiled-XAML page typed to WithdrawnAccountRenderViewModel through its generic base page,
 * shown without a navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalveRa.ViewModels;
using Xamarin.Forms.Clinical6.UI.Views;

namespace RalveRa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WithdrawnAccountPageRender : BaseContentPage<WithdrawnAccountRenderViewModel>
    {

		public WithdrawnAccountPageRender()
		{
			InitializeComponent();
            // Hides the bar when this page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
	}
}
