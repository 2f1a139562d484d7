/*
 * Builds the shared application, rooted in a navigation stack opened on HomePage.
 */
using Xamarin.Forms;

namespace RalveRa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new HomePage());
        }
    }
}
