/*
 * Launches the app from its splash screen and checks that it reaches a NavigationPage showing the
 * home page, bound to a MainPageViewModel titled with the home string.
 */
using FileManager.Core.Localization;
using FileManager.Core.ViewModels;
using FileManager.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace FileManager.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void SplashStartsTheAppOnItsHomePage()
        {
            using var app = new LaunchedApp().Launch();

            var navigationPage = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            var home = Assert.IsType<MainPage>(navigationPage.CurrentPage);
            var viewModel = Assert.IsType<MainPageViewModel>(home.BindingContext);
            Assert.Equal(AppResources.StringHome, viewModel.Title);
            // The launch reaches home even though the Syncfusion licence key is refused, and that
            // refusal appears on the captured error output.
            Assert.Contains("[Syncfusion] licence key refused", app.Errors);
        }
    }
}
