/*
 * Builds a grouped, searchable list page bound to a SatellitesVM that the page creates and owns.
 * The page's busy indicator comes from the view model's IsBusy, and the list's items come from its
 * Obsv. On Android, a search bar sends each text change to the view model's Search method. Rows
 * are drawn by CellSatellite and group headers by HeaderCellSatellite. Tapping a row opens its PDF
 * address, if it has one, and then clears the selection.
 */
using System;
using Xamarin.Forms;
using ALTELIN.ViewModels;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class Satellite : ContentPage
	{
		readonly SatellitesVM _viewModel = new SatellitesVM ();
		public Satellite ()
		{
			// Every binding made in BuildView, for the page and for the list, resolves against
			// this view model.
			BindingContext = _viewModel;
			BuildView ();
		}
		void BuildView(){
			Title = "Satellite";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			this.SetBinding (ContentPage.IsBusyProperty , "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);
			StackLayout stackGeneral = new StackLayout () {
				Children = {

				}
			};
			StackLayout stackLayout;
			// Only Windows Phone gets an in-page title label above the list.
			if (Device.OS == TargetPlatform.WinPhone) {
				var title = new Label () {
					Text = "Satellite",
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};

				stackLayout = new StackLayout () {
					Children = {
						title
					},
					Padding = new Thickness(25,10,25,10)
				};

				stackGeneral.Children.Add (
					stackLayout
				);
			}


			SearchBar headerSearchBar = null;
			// The search bar is created only on Android; on other platforms headerSearchBar stays
			// null and is never added to the layout.
			if (Device.OS == TargetPlatform.Android) {
				headerSearchBar = new Xamarin.Forms.SearchBar { 
					TextColor = Color.Black,
					BackgroundColor = Color.Transparent
				};
				headerSearchBar.TextChanged += (object sender, TextChangedEventArgs e) => 
				{
					// Each change passes the whole current text, not just the typed character, so
					// after typing three letters Search receives all three.
					_viewModel.Search (e.NewTextValue);
				};
			}

			// Items are grouped, and each group's header is built from its Key by
			// HeaderCellSatellite; RetainElement keeps one cell per item instead of reusing cells
			// as rows scroll.
			ListView listSatellite = new ListView (ListViewCachingStrategy.RetainElement) 
			{
				ItemTemplate = new DataTemplate (typeof (CellSatellite)),
				SeparatorVisibility = SeparatorVisibility.None,
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true,
				IsGroupingEnabled = true,
				GroupDisplayBinding = new Binding ("Key"),
				GroupHeaderTemplate = new DataTemplate (typeof (HeaderCellSatellite)),
			};

			listSatellite.SetBinding (ListView.ItemsSourceProperty, "Obsv");

			listSatellite.ItemSelected += this.listSatellite_ItemSelected;

			if (Device.OS == TargetPlatform.Android) {

				stackGeneral.Children.Add (headerSearchBar);
			}

			stackGeneral.Children.Add (listSatellite);
			Content = stackGeneral;
		}

		void listSatellite_ItemSelected (object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing SelectedItem at the end raises this event again with a null item, and this
			// check ignores that second call.
			if (e.SelectedItem == null)
				return;

			var item = e.SelectedItem as Rel_Sat_ExhVM;

			// Rows with an empty or whitespace PathPdf can still be selected but open nothing.
			if (!String.IsNullOrWhiteSpace (item.PathPdf)) {
				Device.OpenUri (new Uri (item.PathPdf));
			}

			((ListView)sender).SelectedItem = null;
		}
	}

	public class CellSatellite: ViewCell{
		public CellSatellite ()
		{
			// One auto-height row with two auto-width columns: the 100x100 logo goes in column 0,
			// and the title, subtitle and date labels stack in column 1.
			Grid gridMain = new Grid () {
				Padding = 10,
				RowSpacing = 5,
				ColumnSpacing = 10,
				RowDefinitions = {
					new RowDefinition () {
						Height = GridLength.Auto
					}
				},
				ColumnDefinitions = {
					new ColumnDefinition () {
						Width = GridLength.Auto
					},
					new ColumnDefinition () {
						Width = GridLength.Auto
					},
				}
			};

			// Each row's background comes from its item's ColorCell, so the view model decides the
			// row colour.
			gridMain.SetBinding (Grid.BackgroundColorProperty, "ColorCell");

			var titleLbl = new Label {
				Style = StyleApp.TitleSatellite
			};
			titleLbl.SetBinding (Label.TextProperty, "Mee_name");

			var subTitleLbl = new Label {
				Style = StyleApp.InfoDetailsMeduim
			};
			subTitleLbl.SetBinding (Label.TextProperty, "Mee_subtitile");

			var yearLbl = new Label {
				Style = StyleApp.InfoDetailsMicro
			};
			yearLbl.SetBinding (Label.TextProperty, "DateLocation");

			var logoSatellite = new Image () {
				HeightRequest = 100,
				WidthRequest = 100
			};

			logoSatellite.SetBinding (Image.SourceProperty, "PathLogo");

			var labelStack = new StackLayout () {
				Children = {
					titleLbl,
					subTitleLbl,
					yearLbl
				}
			};

			gridMain.Children.Add (logoSatellite, 0, 0);
			gridMain.Children.Add (labelStack, 1, 0);

			View = gridMain;
		}
	}

	public class HeaderCellSatellite: ViewCell{
		public HeaderCellSatellite ()
		{
			var titleLbl = new Label {
				TextColor = Color.Black
			};
			titleLbl.SetBinding (Label.TextProperty, "Key");

			var headerStack = new StackLayout () {
				BackgroundColor = StyleApp.COLOR_HEADER,
				Padding = 7,
				Children = {
					titleLbl
				}
			};

			View = headerStack;
		}
	}
}
