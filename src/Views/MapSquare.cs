/*
 * Builds a page with a zoomable map, a room picker and a sponsor banner stacked in a seven-row
 * grid. The picker is bound to rooms exposed by the MapsVM view model, and the button opens a
 * ProgramPresentation page for the chosen room. The banner image and its tap target are set again
 * each time the page appears, based on the current time.
 */
using System;
using System.Linq;
using ALTELIN.Util;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class MapSquare : ContentPage
    {
        /// <summary>
        /// Assigned as BindingContext before BuildView, so the picker bindings on "ObsvRoom" and
        /// "RoomIndex" resolve against this instance.
        /// </summary>
        readonly ViewModels.MapsVM _viewModel = new ViewModels.MapsVM();
        public MapSquare()
        {
            BindingContext = _viewModel;
            BuildView();
        }

        void BuildView() {
            Title = "Map of Square";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;

            NavigationPage.SetHasNavigationBar(this, true);

            var gridInfo = new Grid();
            // Seven equal star rows give the spans below their proportions; on Android or iOS the
            // map gets rows 0 to 3, which is 4/7 of the height.
            var rowRange = Enumerable.Range(0, 7).ToList();

            foreach (var row in rowRange)
            {
                gridInfo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }

            // A single column, so every child below spans column 0 to 1.
            var columnRange = Enumerable.Range(0, 1).ToList();

            foreach (var column in columnRange)
            {
                gridInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            MapZoom map = new MapZoom
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                MapPath = "square",
            };

            var labelRoom = new Label
            {
                TextColor = Color.Black,
                Text = "Select a room: "
            };

            BindablePicker pickerRoom = new BindablePicker();
            pickerRoom.SetBinding(BindablePicker.ItemsSourceProperty, "ObsvRoom");
            // Two-way binding keeps the picker selection and the view model's RoomIndex in sync in
            // both directions.
            pickerRoom.SetBinding(Picker.SelectedIndexProperty, "RoomIndex", BindingMode.TwoWay);
            var buttonProgram = new Button
            {
                Style = StyleApp.TextInfoGenButton,
				BackgroundColor = StyleApp.COLOR_PAIR,
                Text = "Show program"
            };
            buttonProgram.Clicked += (sender, e) => {

                // If nothing is selected, or the item is not a string, r is null and is passed on
                // as is.
                var r = pickerRoom.SelectedItem as string;

                Navigation.PushAsync(new ProgramPresentation(string.Empty, r, string.Empty));
            };

            // banniereBrimeto is a field initializer, which runs before the constructor body, so
            // it already exists when BuildView uses it.
            banniereBrimeto.VerticalOptions = LayoutOptions.EndAndExpand;

            var stackLoc = new StackLayout
            {
                Padding = new Thickness(15, 10, 15, 10),
                Spacing = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = {
                   labelRoom,
				   pickerRoom,
				   buttonProgram
				}
            };

            banniereBrimeto.Aspect = Aspect.Fill;

            // Android and iOS give the map rows 0 to 3; other platforms put a large title in row 0
            // and shrink the map to rows 1 to 3. The picker stack and the banner keep the same
            // rows on every platform.
            if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.iOS)
            {

                gridInfo.Children.Add(map, 0, 1, 0, 4);
                gridInfo.Children.Add(stackLoc, 0, 1, 4, 6);
                gridInfo.Children.Add(banniereBrimeto, 0, 1, 6, 7);

            }
            else {

                var Titlelabel = new Label
                {
                    Text = "Maps",
                    TextColor = ALTELIN.Util.StyleApp.COLOR_TITLE_WP,
                    FontSize = 60
                };
                var stackTitle = new StackLayout
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = {
                        { Titlelabel }
                    }
                };
                gridInfo.Children.Add(stackTitle, 0, 1, 0, 1);

				gridInfo.Children.Add(map, 0, 1, 1, 4);
				gridInfo.Children.Add(stackLoc, 0, 1, 4, 6);
				gridInfo.Children.Add(banniereBrimeto, 0, 1, 6, 7);

			}

            Content = gridInfo;
        }

        readonly Image banniereBrimeto = new Image();

        /// <summary>
        /// The banner is reloaded on every appearance, so the time check in LoadBanner is
        /// re-evaluated each time the user returns to the page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadBanner();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Forces a full garbage collection every time the page leaves view.
            GC.Collect();
        }

        void LoadBanner() {

            var tap_gestureBanner = new TapGestureRecognizer();

            // After a fixed cutoff in local time, the page shows the second banner and link;
            // before it, the first.
            if (DateTime.Compare(DateTime.Now,new DateTime(2016,3,15,12,30,0)) > 0)
            {
                banniereBrimeto.Source = "BannerB.png";
                tap_gestureBanner.Tapped += (s, e) =>
                {
                    Device.OpenUri(new Uri("http://www.banner-sponsor.example/ori/"));
                };
            }
            else
            {
				banniereBrimeto.Source = "BannerA.png";
				tap_gestureBanner.Tapped += (s, e) =>
				{
					Device.OpenUri(new Uri("http://www.banner-sponsor.example/icu-future"));
				};
            }

			// A new recognizer is made on each call, so clearing first stops repeated appearances
			// from stacking handlers that would each open a link.
			banniereBrimeto.GestureRecognizers.Clear();
			banniereBrimeto.GestureRecognizers.Add(tap_gestureBanner);
        }
    }
}
