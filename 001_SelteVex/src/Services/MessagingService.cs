/*
 * Shows alerts on the app's current main page. ShowAllMessage returns true when the user picks the
 * accept button.
 */
using Xamarin.Forms;
using System.Threading.Tasks;

namespace SelteVex.Services
{
    public class MessagingService
    {
        public async Task ShowMessage(string title, string mesg)
        {
            await Application.Current.MainPage.DisplayAlert(title, mesg, "Aceptar");
        }

        public async Task<bool> ShowAllMessage(string title, string mesg, string msgAcepta, string msgCancel)
        {
            return await Application.Current.MainPage.DisplayAlert(title, mesg, msgAcepta, msgCancel);
        }
    }
}
