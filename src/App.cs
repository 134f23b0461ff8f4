using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using ALTELIN.DataBase;
using ALTELIN.Views;
using Xamarin.Forms;

namespace ALTELIN
{
    public class App : Application
    {
        private static Page _mainPage;
        
        public static Page GetMainPage()
        {
            if (_mainPage == null)
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    // Both branches build the same root page, so the platform check has no effect
                    // on the result. Once built, the page is cached and later calls return it
                    // without rebuilding.
                    _mainPage = new NavigationPage(new Pub(5));
                }
                else
                {
                    _mainPage = new NavigationPage(new Pub(5));
                }
            }
            return _mainPage;
        }

        public static void RestartNavigationRoot(Page root)
        {
            // Replaces the cached page so GetMainPage returns this new root from now on. The bar
            // colours match those set in OnStart.
            _mainPage =
                new NavigationPage(root)
                {
                    BarBackgroundColor = Color.FromHex("#2C255D"),
                    BarTextColor = Color.White
                };
            Application.Current.MainPage = _mainPage;
        }

        public App()
        {
        }

        protected override void OnStart()
        {
            // The table must exist before the background load writes to it and before any page
            // reads it.
            ALTELIN.DataBase.UCC.INSTANCE.CreateTable();

            // THE PROGRAME DATA WILL BE LOADED FROM WEBSERVER (updated data) IN A BACKGROUND THREAD
            LoadData();

            MainPage = new NavigationPage(new MainPage())
            {
                BarBackgroundColor = Color.FromHex("#2C255D"),
                BarTextColor = Color.White
            };
        }

        private void LoadData()
        {
            // Runs off the UI thread so the main page is shown without waiting for the network.
            // Only the custom exception is caught, so any other failure ends the task unseen.
            Task.Run(async () =>
            {
                try // CATCH WHEN DATA LOADING FAILS, EG DUE TO LOSS OF INTERNET
                {
                    // The loads run one after another; if one throws, the ones after it are
                    // skipped for this start.
                    await UCC.INSTANCE.LoadProgramFromRemoteDB();
                    await UCC.INSTANCE.LoadExhibitorsFromRemoteDB();
                    await UCC.INSTANCE.LoadSatelliteFromRemoteDB();
                }
                catch(DataLoadFromRemoteServerException ex)
                {
                    // POSSIBLE THAT USER ARE ABORDED, I.E. LOST THE INTERNET.
                    // ALERT ONLY IF DATA CANT BE LOADED FROM SERVER IS HAS NOT BEEN PREVIOUSLY LOADED
                    Device.BeginInvokeOnMainThread(() => {
                        // A failed refresh stays silent when earlier data exists, so offline users
                        // can still use the cached data.
                        if (!UCC.INSTANCE.DataIsPresent())
                            App.Current.MainPage.DisplayAlert("Alert", ex.Message, "ok");
                        });
                }
            });
        }
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

    }
}
