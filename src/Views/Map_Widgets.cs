/*
 * Three map pages. MapCaroussel only offers two buttons that push MapSquare or Maps. MapExhibitor
 * and Maps both put a MapZoom view over the top six of seven equal rows and a banner in the last
 * row. MapExhibitor takes its title and map path from the ExhibitorVM it is bound to, while Maps
 * uses the fixed path "gen". Both reload the banner whenever they appear and run a garbage
 * collection when they disappear.
 */
using ALTELIN.ViewModels;
using Xamarin.Forms;
using ALTELIN.Util;
using System;
using System.Linq;

namespace ALTELIN.Views
{

	public class MapCaroussel : ContentPage
	{
		public MapCaroussel()
		{
			this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
			this.Title = "Maps";

			Button btnMapChs = new Button
			{
				Text = "Show map of Square",
				Style = StyleApp.SocielNetworkButton
			};
			btnMapChs.Clicked += (sender, e) =>
			{
				Navigation.PushAsync(new MapSquare());
			};

			Button btnMapSymp = new Button
			{
				Text = "Show map of Symposium Area",
				Style = StyleApp.SocielNetworkButton
			};
			btnMapSymp.Clicked += (sender, e) =>
			{
				Navigation.PushAsync(new Maps());
			};

			var stackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				Spacing = 25,
				Padding = 15
			};

			stackLayout.Children.Add(btnMapChs);
			stackLayout.Children.Add(btnMapSymp);

			Content = stackLayout;

		}
	}
	/// <summary>
	/// Shows one exhibitor's map. Every binding on this page reads from the ExhibitorVM passed to
	/// the constructor, so the view model must be assigned before BuildView runs.
	/// </summary>
	public class MapExhibitor : ContentPage
	{
		ExhibitorVM _exhibitorVM;

		Image banniereBrimeto = new Image();

		public MapExhibitor (ExhibitorVM exhibitorVM)
		{
			_exhibitorVM = exhibitorVM;

			this.BindingContext = _exhibitorVM;

			BuildView ();
		}

		private void BuildView()
		{
			// The title comes from the view model's SOCIETE value, so it changes along with that
			// property.
			this.SetBinding (TitleProperty, "SOCIETE");
			this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
			NavigationPage.SetHasNavigationBar(this, true);

			StackLayout stackLayout = new StackLayout ();
			stackLayout.Padding = new Thickness (0, 0, 0, 2);
			banniereBrimeto.VerticalOptions = LayoutOptions.End;

			var mapExhibitor = new MapZoom { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, MapExhibitor = true };
			// MapExhibitor = true and a path bound to PAR_ID_String select the exhibitor map; Maps
			// uses the fixed path "gen" instead.
			mapExhibitor.SetBinding (MapZoom.MapPathProperty, "PAR_ID_String");

			banniereBrimeto.Aspect = Aspect.Fill;



			// A single star column with seven star rows gives each row one seventh of the height:
			// the map gets six rows and the banner one.
			Grid DashGrid = new Grid
			{
				
			};


			var rows = Enumerable.Range(0, 7).ToList();
			foreach (int r in rows)
			{
				DashGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			}

			var columns = Enumerable.Range(0, 1).ToList();
			foreach (int c in columns)
			{
				DashGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			}

			// On platforms other than iOS and Android, a 35-point title label takes row 0, so the
			// map shrinks to rows 1 to 5 and the banner keeps row 6.
			if (Device.OS == TargetPlatform.iOS || Device.OS == TargetPlatform.Android)
			{
				DashGrid.Children.Add(mapExhibitor, 0, 1, 0, 6);
				DashGrid.Children.Add(banniereBrimeto, 0, 1, 6, 7);
					
			}
			else
			{
				Label tbItemTitleView = new Label
				{
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 35
				};
				tbItemTitleView.SetBinding(Label.TextProperty, "SOCIETE");

				StackLayout headerTitle = new StackLayout();
				headerTitle.Padding = new Thickness(25, 10, 25, 10);
				headerTitle.Children.Add(tbItemTitleView);

				DashGrid.Children.Add(headerTitle, 0, 1, 0, 1);
				DashGrid.Children.Add(mapExhibitor, 0, 1, 1, 6);
				DashGrid.Children.Add(banniereBrimeto, 0, 1, 6, 7);
			}


			Content = DashGrid;
			
		}


		protected override void OnAppearing()
		{
			base.OnAppearing();
			LoadBanner();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			System.GC.Collect();
		}

		/// <summary>
		/// Chooses the banner image and its link by comparing the local current time with a fixed
		/// cutoff moment. Times after the cutoff pick BannerB, and the cutoff itself or any earlier
		/// time picks BannerA.
		/// </summary>
		private void LoadBanner()
		{
			var tapGestureRecognizer = new TapGestureRecognizer();

			if (DateTime.Compare (DateTime.Now, new DateTime (2016, 03, 15, 12, 30, 00)) > 0) {
				this.banniereBrimeto.Source = "BannerB.png";

				tapGestureRecognizer.Tapped += (s, e) => {
					Device.OpenUri (new Uri ("http://offer-b.sponsor.example/"));
				};
			} else {
				this.banniereBrimeto.Source = "BannerA.png";

				tapGestureRecognizer.Tapped += (s, e) => {
					Device.OpenUri (new Uri ("http://offer-a.sponsor.example"));
				};

			}

			// Removing old recognizers keeps one tap handler, even though every appearance calls
			// this method again.
			this.banniereBrimeto.GestureRecognizers.Clear();
			this.banniereBrimeto.GestureRecognizers.Add(tapGestureRecognizer);
		}
	}

	/// <summary>
	/// General symposium map, with the same seven-row layout as MapExhibitor but no binding context
	/// of its own.
	/// </summary>
	public class Maps : ContentPage
	{
		Image banniereBrimeto = new Image();

		public Maps ()
		{
			BuildView ();
		}

		private void BuildView () {
			Title = "Map of Symposium Area";
			this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
			// No BindingContext is set here, so IsBusy binds only if a context reaches this page
			// from elsewhere.
			this.SetBinding (IsBusyProperty, "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);

			Grid DashGrid = new Grid ();

			var rows = Enumerable.Range (0, 7).ToList ();
			foreach (int r in rows) {
				DashGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			}

			var columns = Enumerable.Range (0, 1).ToList ();
			foreach (int c in columns) {
				DashGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			}

			// A fixed MapPath of "gen" replaces the per-exhibitor binding used by MapExhibitor.
			var mapPlan = new MapZoom { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, MapPath = "gen" };

			// EndAndExpand pushes the banner to the bottom of its one-seventh row when the image
			// is shorter than the row.
			banniereBrimeto.VerticalOptions = LayoutOptions.EndAndExpand;
			banniereBrimeto.Aspect = Aspect.Fill;

			DashGrid.Children.Add (mapPlan, 0, 1, 0, 6);
			DashGrid.Children.Add (banniereBrimeto, 0, 1, 6, 7);

			Content = DashGrid;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			LoadBanner();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			System.GC.Collect();
		}

		private void LoadBanner()
		{
			var tapGestureRecognizer = new TapGestureRecognizer();

			if (DateTime.Compare (DateTime.Now, new DateTime (2016, 03, 15, 12, 30, 00)) > 0) {
				this.banniereBrimeto.Source = "BannerB.png";

				tapGestureRecognizer.Tapped += (s, e) => {
					Device.OpenUri (new Uri ("http://offer-b.sponsor.example/"));
				};
			} else {
				this.banniereBrimeto.Source = "BannerA.png";

				tapGestureRecognizer.Tapped += (s, e) => {
					Device.OpenUri (new Uri ("http://offer-a.sponsor.example"));
				};

			}

			// Clearing before adding keeps repeated appearances from stacking handlers that would
			// open the link several times on one tap.
			this.banniereBrimeto.GestureRecognizers.Clear();
			this.banniereBrimeto.GestureRecognizers.Add(tapGestureRecognizer);
		}
	}
}
