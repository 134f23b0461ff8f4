/*
 * Builds a scrollable information page for an event, made of text sections with bold headings, a
 * map with one pin, and a tappable banner image fixed below the scrolling area. The constructor
 * builds the whole view once through BuildView and places the shared banner Image field in the
 * bottom grid row before it has any image. Each time the page appears, LoadBanner sets the
 * banner's image and tap action by comparing the device clock with a fixed moment, so the banner
 * can change without the page being rebuilt.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Maps;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class Info : ContentPage
	{

		/// <summary>
		/// Created with the page so that BuildView can place it in the grid first; its Source and
		/// tap handler are set later, and replaced on every appearance, by LoadBanner.
		/// </summary>
		private Image banniereMasimo  = new Image();
		public Info()
		{
			// The layout is built once here. OnAppearing only changes the banner field, which must
			// already be in the grid.
			BuildView ();
		}

		private void BuildView(){

			Title = "Info";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			NavigationPage.SetHasNavigationBar (this, true);

			StackLayout globalStackLayout = new StackLayout ();
			// Thickness takes left, top, right, bottom, so this adds 25 units of space only below
			// the last section.
			globalStackLayout.Padding = new Thickness(0,0,0,25);
			var grid = new Grid ();

			// Seven equal star rows let the split below give the scroll area six sevenths of the
			// height and the banner one seventh. For example, a 700-unit-tall page gives 600 to
			// the scroll area and 100 to the banner.
			var rowIndex = Enumerable.Range (0, 7).ToList ();

			foreach (var item in rowIndex)
				grid.RowDefinitions.Add (
					new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

			// A single star column, so both the scroll area and the banner use the full width.
			var columnIndex = Enumerable.Range (0, 1).ToList ();
			{
				foreach (var item in columnIndex)
					grid.ColumnDefinitions.Add (
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });


				// Only on Windows Phone is a large in-page "Info" header added at the top of the
				// scrolling content. Other platforms show only the page Title.
				if (Device.OS == TargetPlatform.WinPhone) {
					Label header = new Label{
						Text="Info",
						TextColor = StyleApp.COLOR_TITLE_WP,
						FontSize = 60
					};
					var layoutHeader = new StackLayout { 
						Padding = new Thickness(25,0,25,10),
						Children = { header }
					};
					globalStackLayout.Children.Add (layoutHeader);
				}

				// Every text section below follows the same pattern: a black label whose
				// FormattedString starts with a bold heading span ending in a newline, then body
				// spans, wrapped in a StackLayout with 20 units of horizontal padding and appended
				// to globalStackLayout. Sections appear in the order they are added.
				Label lblDate = new Label { TextColor = Color.Black };

				var aboutDates = new FormattedString ();
				aboutDates.Spans.Add (new Span () {
					Text="Dates : \n",
					FontAttributes=FontAttributes.Bold
					});
				// The trailing blank line separates this section from the next. The spacing
				// between sections comes from these newlines, not from layout settings.
				aboutDates.Spans.Add (new Span () { Text="From 15/3/2016 to 18/3/2016\n\n" });

				lblDate.FormattedText = aboutDates;

				StackLayout layoutDate = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblDate }
				};
				globalStackLayout.Children.Add (layoutDate);



				Label lblLocation = new Label { TextColor = Color.Black };

				var location = new FormattedString ();
				location.Spans.Add (new Span () {
					Text="Location : \n",
					FontAttributes=FontAttributes.Bold
					});
				
				location.Spans.Add (new Span () { 
					Text="Square - Brussels Meeting Center\n" +
						"Glass Entrance\n" +
						"rue Mont des Arts\n" +
						"1000 Brussels\n" +
						"Belgium"
					});
				location.Spans.Add (new Span () { Text="\n\n" +
					"The meeting center is located in the center of Brussels," +
					" 5 minutes’ walk from the Central Station.\n" });
				lblLocation.FormattedText = location;

				// One coordinate is used for both the pin and the map centre, so the pin is in
				// view when the map first shows.
				var position = new Position (50.843997, 4.357552);

				var mapPin = new Pin {
					Type = PinType.Place,
					Position = position,
					Label = "BELNONIX 36th",
					Address = "rue Mont des Arts, 1000 Brussels"
				};

				// A 0.35 km radius around the centre gives a visible region about 0.7 km across.
				var map = new Map (
					MapSpan.FromCenterAndRadius(
						position, Distance.FromKilometers (0.35))) {
					// IsShowingUser asks the map to also draw the device's own location.
					// HeightRequest gives the map a definite height inside the vertically stacked
					// content.
					IsShowingUser = true,
					HeightRequest = 200,
					WidthRequest = 960,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				map.Pins.Add(mapPin);




				StackLayout layoutLocation = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblLocation }
				};

				globalStackLayout.Children.Add (layoutLocation);
				// The map is added straight to the stack, without a padded wrapper, so it is not
				// indented like the text sections. It sits between the location text and the bag
				// section.
				globalStackLayout.Children.Add (map);


				Label lblBookBag = new Label {
					TextColor = Color.Black
				};
					
				var labelCollectBag = new FormattedString ();

				// The leading newline separates this heading from the map above, since the
				// location text ends before the map.
				labelCollectBag.Spans.Add (new Span () {
					Text="\nCongress bag : \n",
					FontAttributes=FontAttributes.Bold
				}) ;
					

				// One sentence is split over three spans so that the middle phrase can be bold.
				// The spaces between words are part of the span texts.
				labelCollectBag.Spans.Add (new Span () {
					Text="Collect your ",
					FontAttributes=FontAttributes.None
				});
				labelCollectBag.Spans.Add (new Span () { 
					Text="Congress bag ",
					FontAttributes=FontAttributes.Bold
				});
				labelCollectBag.Spans.Add (new Span () { 
					Text="in the Exhibition Area from March 15 at 10.30am.\n\n",
					FontAttributes=FontAttributes.None
				});

					
				lblBookBag.FormattedText = labelCollectBag;
					
					
				StackLayout layoutBookBag = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblBookBag }
				};
				globalStackLayout.Children.Add (layoutBookBag);


				Label lblPress = new Label {
					TextColor = Color.Black
				};

				var PressLabel = new FormattedString ();
				PressLabel.Spans.Add (new Span () { 
					Text="Press : \n",
					FontAttributes=FontAttributes.Bold
				});
				PressLabel.Spans.Add (new Span () {
					Text="A press room is available in the Meeting Center (Room 313).\n\n",
					FontAttributes=FontAttributes.None
				});

				lblPress.FormattedText = PressLabel;

				StackLayout layoutPress = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblPress }
				};
				globalStackLayout.Children.Add (layoutPress);



				Label lblAribaLabel = new Label {
					TextColor = Color.Black
				};


				var AribaLabel = new FormattedString ();
				AribaLabel.Spans.Add (new Span () { 
					Text="Emergency calls : \n",
					FontAttributes=FontAttributes.Bold
				});
				AribaLabel.Spans.Add (new Span () {
					Text="While attending the program you may be reached on +32 (0)2 555 01 00.\n\n",
					FontAttributes=FontAttributes.None
				});


				lblAribaLabel.FormattedText = AribaLabel;

				StackLayout layoutAribaLabel = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblAribaLabel }
				};
				globalStackLayout.Children.Add (layoutAribaLabel);


				Label lblSProgram = new Label {
					TextColor = Color.Black
				};


				var SProgramLabel = new FormattedString ();
				SProgramLabel.Spans.Add (new Span () { 
					Text="Scientific Program : \n",
					FontAttributes=FontAttributes.Bold
				});
				// Each day name is a bold span and its hours are a normal span that ends the line.
				// The last entry ends with a blank line to separate the section.
				SProgramLabel.Spans.Add (new Span () {
					Text="Tuesday, March 15 ",
					FontAttributes=FontAttributes.Bold
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="(08:30-18:00)\n",
					FontAttributes=FontAttributes.None
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="Wednesday, March 16 ",
					FontAttributes=FontAttributes.Bold
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="(08:00-18:00)\n",
					FontAttributes=FontAttributes.None
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="Thursday, March 17 ",
					FontAttributes=FontAttributes.Bold
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="(08:00-18:00)\n",
					FontAttributes=FontAttributes.None
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="Friday, March 18 ",
					FontAttributes=FontAttributes.Bold
				});
				SProgramLabel.Spans.Add (new Span () {
					Text="(08:00-16:30)\n\n",
					FontAttributes=FontAttributes.None
				});


				lblSProgram.FormattedText = SProgramLabel;

				StackLayout layoutSProgram = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblSProgram }
				};
				globalStackLayout.Children.Add (layoutSProgram);



				Label lblSExhibition = new Label {
					TextColor = Color.Black
				};


				var SExhibitionLabel = new FormattedString ();
				SExhibitionLabel.Spans.Add (new Span () { 
					Text="Scientific Exhibition : \n",
					FontAttributes=FontAttributes.Bold
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="Tuesday, March 15 ",
					FontAttributes=FontAttributes.Bold
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="(10:30-19:00)\n",
					FontAttributes=FontAttributes.None
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="Wednesday, March 16 ",
					FontAttributes=FontAttributes.Bold
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="(10:00-17:00)\n",
					FontAttributes=FontAttributes.None
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="Thursday, March 17 ",
					FontAttributes=FontAttributes.Bold
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="(10:00-17:00)\n",
					FontAttributes=FontAttributes.None
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="Friday, March 18 ",
					FontAttributes=FontAttributes.Bold
				});
				SExhibitionLabel.Spans.Add (new Span () {
					Text="(09:00-13:30)\n\n",
					FontAttributes=FontAttributes.None
				});


				lblSExhibition.FormattedText = SExhibitionLabel;

				StackLayout layoutSExhibition = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblSExhibition }
				};
				globalStackLayout.Children.Add (layoutSExhibition);

				Label lblWifi = new Label {
					TextColor = Color.Black
				};

				var wifi = new FormattedString ();
				wifi.Spans.Add (new Span () {
					Text="Internet Access : \n",
					FontAttributes=FontAttributes.Bold
				});
				// The body spans carry their own newlines, including a leading one that leaves a
				// blank line before the second WIFI paragraph.
				wifi.Spans.Add (new Span () {
					Text="Internet corners will be available in the Exhibition Area for all participants.\n" +
						"Free WIFI access for all participants throughout the Exhibition Area.\n",
					FontAttributes=FontAttributes.None
				});
				wifi.Spans.Add (new Span () {
					Text="\nFree WIFI access for all participants throughout Square.\n",
					FontAttributes=FontAttributes.None
				});
				wifi.Spans.Add (new Span () {
					Text="Wireless network: ",
					FontAttributes=FontAttributes.None
				});
				// Network, username and password values are bold spans, each preceded by a
				// normal-weight caption span on the same line.
				wifi.Spans.Add (new Span () {
					Text="Square-Guest\n",
					FontAttributes=FontAttributes.Bold
				});
				wifi.Spans.Add (new Span () {
					Text="Wifi Code:\n" +
						"Username: ",
					FontAttributes=FontAttributes.None
				});
				wifi.Spans.Add (new Span () {
					Text="belnonix\n",
					FontAttributes=FontAttributes.Bold
				});
				wifi.Spans.Add (new Span () {
					Text="Password: ",
					FontAttributes=FontAttributes.None
				});
				wifi.Spans.Add (new Span () {
					Text="<WIFI_PASSWORD>\n",
					FontAttributes=FontAttributes.Bold
				});


				lblWifi.FormattedText = wifi;

				StackLayout layoutWifi = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblWifi }
				};
				globalStackLayout.Children.Add (layoutWifi);

				Label lblCoffee = new Label {
					TextColor = Color.Black
				};
				var coffeeA = new FormattedString ();
				coffeeA.Spans.Add (new Span () {
					Text="Coffee Breaks : \n",
					FontAttributes=FontAttributes.Bold
				});
				coffeeA.Spans.Add (new Span () {
					Text="Free drinks can be obtained in the Exhibition Area.\n" +
						"Additional vouchers can be purchased at the Catering Desk in the Cube.\n\n",
					FontAttributes=FontAttributes.None
				});

				lblCoffee.FormattedText = coffeeA;

				StackLayout layoutCoffee = new StackLayout {
					Padding = new Thickness(20, 0, 20, 0),
					Children = { lblCoffee }
				};
				globalStackLayout.Children.Add (layoutCoffee);


				// Only the text and map stack scrolls. The banner is placed outside the
				// ScrollView, so it stays visible while the content scrolls.
				var scrollView = new ScrollView 
				{
					Content = globalStackLayout
				};


				// AspectFit scales the banner image to fit inside its row without cropping, and
				// may leave empty bands on the sides.
				banniereMasimo.Aspect = Aspect.AspectFit;

				if(Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.iOS)
				{
					// Grid.Children.Add(view, left, right, top, bottom) uses exclusive right and
					// bottom bounds, so the scroll view covers column 0 and rows 0–5, and the
					// banner covers row 6. Both branches place the views the same way.
					grid.Children.Add (scrollView,0,1,0,6);
					grid.Children.Add (banniereMasimo,0,1,6,7);
				}else{
					grid.Children.Add (scrollView,0,1,0,6);
					grid.Children.Add (banniereMasimo,0,1,6,7);
				} 


				// The grid, not the scroll view, becomes the page content, which keeps the banner
				// row fixed at the bottom.
				Content = grid;
			}
		}
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Runs on every appearance, so returning to the page re-checks the clock and can
			// switch the banner without rebuilding the view.
			LoadBanner ();
		}
		private void LoadBanner(){
			// A new recognizer is created on each call. Its Tapped handler is chosen by the same
			// time check that picks the image, so the image and its link always match.
			TapGestureRecognizer tglBannerMasimo = new TapGestureRecognizer();

			// DateTime.Compare returns a positive value only when the device's local time is
			// strictly later than the fixed moment. At exactly that moment, or earlier, the first
			// banner and link are used.
			if (DateTime.Compare (DateTime.Now, new DateTime(2016,3,15,12,30,00)) > 0) {
				banniereMasimo.Source = "BannerB.png";
				tglBannerMasimo.Tapped += (s, e) => {
					// Device.OpenUri passes the link to the platform, which opens it outside the
					// app.
					Device.OpenUri(new Uri("http://www.masimo.co.uk/ORI/"));
				};
			} else {
				banniereMasimo.Source = "BannerA.png";
				tglBannerMasimo.Tapped += (s, e) => {
					Device.OpenUri(new Uri("http://www.masimo.com/ICUFuture"));
				};
			}
			// Without clearing, each appearance would add one more recognizer, and a single tap
			// would open every link collected so far.
			this.banniereMasimo.GestureRecognizers.Clear();
			this.banniereMasimo.GestureRecognizers.Add(tglBannerMasimo);
		}

	}
}
