/*
 * Shows energy-saving tips by wrapping the given collection in a view model used as binding
 * context, and hides the navigation bar except on iOS.
 */
using SelteVex.Model;
using SelteVex.ViewModel;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class AhorroEnergiaPage : ContentPage {
    AhorroEnergiaViewModel AhorroVM;

    /// <summary>
    /// Leaves AhorroVM null and sets no binding context.
    /// </summary>
    public AhorroEnergiaPage() {
      InitializeComponent();
    }

    public AhorroEnergiaPage(ObservableCollection<ConsejoAhorro> consejos) {
      InitializeComponent();
      AhorroVM = new AhorroEnergiaViewModel(consejos);
      BindingContext = AhorroVM;

      AhorroVM.ConsejosAhorro = consejos;

      // On iOS the bar stays but shows an empty title.
      if (Device.RuntimePlatform != Device.iOS)
        NavigationPage.SetHasNavigationBar(this, false);
      else
        Title = string.Empty;
    }
  }
}
