/*
 * Builds an exhibitor's profile page entirely in code and binds it to the ExhibitorVM it is given.
 * The constructor stores the view model, makes it the binding context and calls LoadSatellite
 * before building the layout. BuildView then stacks a logo-and-stand row, then satellite
 * symposium, general information and website sections, inside a scroll view. Taps on the stand
 * row, the satellite section and the website button open the map page, the satellite document and
 * the exhibitor's site.
 */
using ALTELIN.ViewModels;
using System;
using System.IO;
using Xamarin.Forms;
using static ALTELIN.Util.StyleApp;

namespace ALTELIN.Views
{
    public class ExhibitorProfile :ContentPage
    {
        #region Variables
        private readonly ExhibitorVM _viewModel;
        #endregion

        #region Builder
        public ExhibitorProfile(ExhibitorVM exhibitorVM)
        {
            // The same view model instance is kept so tap handlers can read it and pass it on to
            // the map page.
            _viewModel = exhibitorVM;
            BindingContext = exhibitorVM;

            // LoadSatellite runs before BuildView, so whatever it loads is already in the view
            // model when the bindings below are created.
            _viewModel.LoadSatellite();

            BuildView();
        }
        #endregion

        #region Functions
        private void BuildView()
        {
            BackgroundColor = COLOR_BACKGROUND;
            NavigationPage.SetHasNavigationBar(this, true);
            this.SetBinding(Page.TitleProperty, "SOCIETE");

            StackLayout mainLayout = new StackLayout
            {
                Padding = new Thickness(0,0,0,70),
            };

            // The extra large header with the company name is added only on Windows Phone; the
            // other platforms show it through the navigation bar title bound above.
            if (Device.OS == TargetPlatform.WinPhone)
            {
                Label title = new Label
                {
                    TextColor = COLOR_TITLE_WP,
                    FontSize = 60,
                };

                title.SetBinding(Label.TextProperty, "SOCIETE");

                mainLayout.Children.Add(new StackLayout
                {
                    Padding = new Thickness(25,10,25,10),
                    Children =
                    {
                        title,
                    }
                });
            }

            // One auto-sized row with two auto-sized columns: the logo goes in column 0 and the
            // name, stand and map text go in column 1.
            Grid gridLogo = new Grid()
            {
                Padding=15,
                RowSpacing=5,
                ColumnSpacing=10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };

            Image logo = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100,
            };
            logo.SetBinding(Image.SourceProperty, "PathLogo");

            Label name = new Label
            {
                Style = TitleProfile,
                VerticalTextAlignment= TextAlignment.Center,
            };

            name.SetBinding(Label.TextProperty, "SOCIETE");

            Label standLocation = new Label
            {
                Style = Stand,
                VerticalTextAlignment=TextAlignment.End,
            };

            standLocation.SetBinding(Label.TextProperty, "ListStand");

            // This label has fixed text and no handler of its own; the tap is caught by the
            // gesture on the whole stack below.
            Label LocationMap = new Label
            {
                Style = Stand,
                Text = "Click here to see on the map."
            };

            StackLayout stackInfoStand = new StackLayout()
            {
                Children =
                {
                    name,
                    standLocation,
                    LocationMap
                }
            };

            TapGestureRecognizer gestureLocation = new TapGestureRecognizer();

            // A tap anywhere on the name, stand or map text pushes MapExhibitor, giving it this
            // page's view model rather than a new one.
            gestureLocation.Tapped += async (sender, e) =>
            {
                await Navigation.PushAsync(new MapExhibitor(_viewModel));
            };

            stackInfoStand.GestureRecognizers.Add(gestureLocation);

            gridLogo.Children.Add(logo, 0, 0);
            gridLogo.Children.Add(stackInfoStand, 1, 0);

            mainLayout.Children.Add(gridLogo);

            // Each section has the same shape: a header stack in COLOR_HEADER over a content stack
            // in COLOR_PAIR. Both sit in an outer stack with Spacing 0, so the two parts touch.
            StackLayout stackGen = new StackLayout
            {
                Padding = 13,
                BackgroundColor = COLOR_HEADER,
                Children=
                {
                    new Label
                    {
                        Style = TitleInfoGen,
                        Text = "General Information"
                    }  
                }
            };

            Label textSat = new Label
            {
                Style = TextInfoGen,
                BackgroundColor = COLOR_PAIR
            };

            // The satellite section shows the view model's DateHeure value, not a name or title.
            textSat.SetBinding(Label.TextProperty, "DateHeure");


            StackLayout pairDateHour = new StackLayout
            {
                Padding = 13,
                BackgroundColor = COLOR_PAIR,
                Children =
                {
                    textSat
                }
            };

            StackLayout stackSat = new StackLayout
            {
                Padding = 13,
                BackgroundColor = COLOR_HEADER,
                Children =
                {
                    new Label
                    {
                        Style = TitleInfoGen,
                        Text = "Satellite symposium"
                    }
                }
            };

            StackLayout stackSatInfo = new StackLayout
            {
                Spacing = 0,
                Padding = 15,
                Children =
                {
                    stackSat,
                    pairDateHour
                }
            };

            mainLayout.Children.Add(stackSatInfo);

            TapGestureRecognizer gestureSat = new TapGestureRecognizer();

            // UrlSatellite is read when the tap happens, not when the page is built. If it is
            // null, empty or whitespace, the tap does nothing; otherwise it is appended to a fixed
            // base address and opened.
            gestureSat.Tapped += (sender, e) =>
            {
                if (!string.IsNullOrWhiteSpace(_viewModel.UrlSatellite))
                    Device.OpenUri(new Uri(Path.Combine("http://www.symposium.example/satellite_logo/pdf/", _viewModel.UrlSatellite)));
            };

            stackSatInfo.GestureRecognizers.Add(gestureSat);

            Label textGen = new Label
            {
                Style = TextInfoGen,
                BackgroundColor = COLOR_PAIR,
            };

            textGen.SetBinding(Label.TextProperty, "F8");

            StackLayout pairGen = new StackLayout
            {
                Padding = 13,
                BackgroundColor= COLOR_PAIR,
                Children =
                {
                    textGen
                }
            };

            StackLayout stackGenInfo = new StackLayout
            {
                Spacing = 0,
                Padding = 15,
                Children =
                {
                    stackGen,
                    pairGen
                }
            };

            mainLayout.Children.Add(stackGenInfo);

            StackLayout stackWebsite = new StackLayout
            {
                Padding = 13,
                BackgroundColor = COLOR_HEADER,
                Children =
                {
                    new Label
                    {
                        Style = TitleInfoGen,
                        Text = "Website"
                    }

                }
            };

            // A Button is used instead of a Label because it raises Clicked; it is styled with a
            // transparent border so it looks like the other text rows.
            Button textWebsite = new Button
            {
                BorderColor = Color.Transparent,
                Style = TextInfoGenButton,
                BackgroundColor = COLOR_PAIR,
            };

            textWebsite.SetBinding(Button.TextProperty, "URL");

            StackLayout pairWebsite = new StackLayout
            {
                Padding = 13,
                BackgroundColor = COLOR_PAIR,
                Children =
                {
                    textWebsite
                }
            };

            StackLayout stackWebsiteInfo = new StackLayout
            {
                Spacing = 0,
                Padding = 15,
                Children =
                {
                    stackWebsite,
                    pairWebsite
                }
            };

            // URL is checked once, while the page is built. When it equals "N/A" no handler is
            // attached and the button shows the text but does nothing. URL must not be null here,
            // or Equals throws.
            if (!_viewModel.URL.Equals("N/A"))
                textWebsite.Clicked += (s,e)=>
                {
                    Device.OpenUri(new Uri("http://" + _viewModel.URL));
                };

            mainLayout.Children.Add(stackWebsiteInfo);

            // The whole layout scrolls as one, and the 70-unit bottom padding on mainLayout leaves
            // empty space under the website section.
            ScrollView scroll = new ScrollView
            {
                Content = mainLayout
            };

            Content = scroll;
        }
        #endregion
    }
}
