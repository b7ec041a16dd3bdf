/*
 * Page shown inside the startup navigation page until App.OnStart replaces it.
 */
using Xamarin.Forms;

namespace SelteVex
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

    }
}
