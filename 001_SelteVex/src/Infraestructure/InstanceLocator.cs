/*
 * Holds one MainViewModel, created when the locator is built and exposed as Main.
 */
using SelteVex.ViewModel;

namespace SelteVex.Infraestructure {
    public class InstanceLocator {
        public MainViewModel Main { get; set; }

        public InstanceLocator() {
            this.Main = new MainViewModel();
        }
    }
}
