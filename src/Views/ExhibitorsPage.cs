/*
 * Builds a grouped exhibitor list from ExhibitorsVM, with a tappable banner image underneath. The
 * constructor sets the view model as binding context and then lays out a seven-row grid whose row
 * spans depend on the platform. Only iOS gets a search bar, and it forwards each text change to
 * the view model's Search. Selecting an exhibitor pushes an ExhibitorProfile page for it. Each
 * time the page appears, LoadBanner picks the banner image and its tap target, so the image field
 * is shared between the layout and that later call.
 */
using System;
using System.Linq;
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;


namespace ALTELIN.Views
{
	public class Exhibitors : ContentPage
	{
		/// <summary>
		/// Kept as a field so the iOS search handler calls Search on the same instance the bindings
		/// read from.
		/// </summary>
		private readonly ExhibitorsVM _viewModel = new ExhibitorsVM();
		/// <summary>
		/// A field rather than a local because BuildView places it in the grid and LoadBanner later
		/// sets its source and tap handler.
		/// </summary>
		Image banniereBrimeto = new Image();

		public Exhibitors()
		{
			BindingContext = _viewModel;
			BuildView();
            
		}

		void BuildView()
		{
			Title = "Exhibitors";
			BackgroundColor = ALTELIN.Util.StyleApp.COLOR_BACKGROUND;
			NavigationPage.SetHasNavigationBar(this, true);
			// Ties the page's busy indicator to the view model's IsBusy property.
			this.SetBinding(Page.IsBusyProperty, "IsBusy");
			var grid = new Grid();

			// Seven equal star rows: rows 0 to 5 hold the title or search bar and the list, and
			// row 6 holds the banner, so the banner gets one seventh of the height.
			var rowList = Enumerable.Range(0, 7).ToList();
			foreach (var item in rowList)
			{
				grid.RowDefinitions.Add(
				  new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }
				);
			}

			var columnList = Enumerable.Range(0, 1).ToList();
			foreach (var item in columnList)
			{
				grid.ColumnDefinitions.Add(
				  new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
				);
			}
            

			if (Device.OS == TargetPlatform.WinPhone)
			{
				var title = new Label
				{
					Text = "Exhibitors",
					TextColor = ALTELIN.Util.StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};

				StackLayout titlePage;

				titlePage = new StackLayout
				{
					Padding = new Thickness(25, 10, 25, 10),
					Children = { title }
				};
               
				grid.Children.Add(titlePage, 0, 1, 0, 1);
            
			}
            {
           


            // RecycleElement reuses cell instances while scrolling, so cells must take all their
            // content from bindings. Each group's Key serves as both its header text and its short
            // index label.
            var ListExhibitorPage = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				ItemTemplate = new DataTemplate(typeof(CellExhibitor)),
				SeparatorVisibility = SeparatorVisibility.None,
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true,
				IsGroupingEnabled = true,
				GroupDisplayBinding = new Binding("Key"),
				GroupShortNameBinding = new Binding("Key"),
				GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellExhibitor))
			};
            
			// Each item of Obsv is read as a group, and its Key property labels the header through
			// the bindings above.
			ListExhibitorPage.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Obsv");

			ListExhibitorPage.ItemSelected += (sender, e) =>
			{
				// Clearing SelectedItem below raises ItemSelected again with null, and this return
				// stops that second event from pushing another page.
				if (e.SelectedItem == null)
				{
					return;
				}

				// The selection is cleared after navigating so the same row can be tapped again on
				// return.
				this.Navigation.PushAsync(new ExhibitorProfile(e.SelectedItem as ExhibitorVM));
				((ListView)sender).SelectedItem = null;
			};



			banniereBrimeto.Aspect = Aspect.AspectFit;

			// The arguments are left, right, top and bottom, with right and bottom exclusive, so
			// (0, 1, 0, 6) covers column 0 and rows 0 through 5.
			if (Device.OS == TargetPlatform.Android)
			{
				grid.Children.Add(ListExhibitorPage, 0, 1, 0, 6);
				grid.Children.Add(banniereBrimeto, 0, 1, 6, 7);
			}
			else if (Device.OS == TargetPlatform.iOS)
			{
				var search = new SearchBar
				{
					TextColor = Color.Black,
					BackgroundColor = Color.Transparent
				};

				search.TextChanged += (sender, e) => {
					_viewModel.Search(e.NewTextValue);
				};

				grid.Children.Add(search, 0, 1,0, 1);
				grid.Children.Add(ListExhibitorPage, 0, 1, 1, 6);
				grid.Children.Add(banniereBrimeto, 0, 1, 6, 7);
			}
			else
			{
				// On Windows Phone, row 0 already holds the title added above, so the list starts
				// at row 1.
				grid.Children.Add(ListExhibitorPage, 0, 1, 1, 6);
				grid.Children.Add(banniereBrimeto, 0, 1, 6, 7);
			}
			Content = grid;
            }
		}


		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearance, not only at construction, so the banner choice is made
			// again whenever the user returns to this page.
			LoadBanner();
		}

		void LoadBanner()
		{
            // A new recognizer is made on each call, and clearing the old ones at the end leaves
            // one tap handler on the image however often the page reappears.
            TapGestureRecognizer tapBanner = new TapGestureRecognizer();
            // Compare is positive only once the current local time is past the fixed cutoff, which
            // switches to the second image and link.
            if (DateTime.Compare(DateTime.Now, new DateTime(2016, 03, 15, 12, 30, 0)) > 0)
            {
                banniereBrimeto.Source = "BannerB.png";
                tapBanner.Tapped += (s, e) => Device.OpenUri(new Uri("http://www.bannersponsor.example/ORI/"));
            }
            else
            {
                banniereBrimeto.Source = "BannerA.png";
                tapBanner.Tapped += (s, e) => Device.OpenUri(new Uri("http://www.bannersponsor.example/ICUFuture"));
            }


            banniereBrimeto.GestureRecognizers.Clear();
            banniereBrimeto.GestureRecognizers.Add(tapBanner);
		}

	}


    /// <summary>
    /// Exhibitor row showing the SOCIETE value above ListStand, with a background color taken from
    /// each item's ColorCell.
    /// </summary>
    public class CellExhibitor : ViewCell
    {
        public CellExhibitor()
        {
            var name = new Label { Style = ALTELIN.Util.StyleApp.TitleSponsor };
            name.SetBinding(Label.TextProperty, "SOCIETE");

            var stand = new Label { Style = ALTELIN.Util.StyleApp.Stand };
            stand.SetBinding(Label.TextProperty, "ListStand");

            StackLayout cellWrapper;
            cellWrapper = new StackLayout
            {
                Padding = 15,
                Children = { name, stand }
            };

            cellWrapper.SetBinding(VisualElement.BackgroundColorProperty, "ColorCell");

            View = cellWrapper;
        }

    }

    /// <summary>
    /// Group header showing the group's Key in black on the header color.
    /// </summary>
    public class HeaderCellExhibitor : ViewCell
    {
        public HeaderCellExhibitor()
        {
            var name = new Label { TextColor = Color.Black};
            name.SetBinding(Label.TextProperty, "Key");


            StackLayout cellWrapper;
            cellWrapper = new StackLayout
            {
                BackgroundColor = StyleApp.COLOR_HEADER,
                Padding = 7,
                Children = { name }
            };



            View = cellWrapper;
        }

    }

}
