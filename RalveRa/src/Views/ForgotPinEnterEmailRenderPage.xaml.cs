/*
 * Builds the XAML-compiled page, then hides the bar a hosting NavigationPage would show.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalveRa.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ForgotPinEnterEmailRenderPage
	{
		public ForgotPinEnterEmailRenderPage ()
		{
			// Loads the markup before any further setup on the page.
			InitializeComponent ();

			NavigationPage.SetHasNavigationBar (this, false);
		}
	}
}
