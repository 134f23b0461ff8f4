/*
 * Builds the home dashboard: a grid of tiles read from DataBase.DashData, a header image, a banner
 * over the top row, and a refresh toolbar button on iOS and Android. Every MainPage shares one
 * static MainPageVM as its binding context, so the IsBusy and RefreshData bindings resolve against
 * that one object. Tapping a tile either opens an external site or creates and pushes the page
 * type carried by the tap event. Each time the page appears, the banner is reloaded and the view
 * model is asked for its news count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALTELIN.Models;
using ALTELIN.Util;
using Xamarin.Forms;
using ALTELIN.ViewModels;

namespace ALTELIN.Views
{
	public class MainPage : ContentPage
	{

		public static MainPageVM MainPageVM
		{
			get { return _viewModel; }
		}


		/// <summary>
		/// Left without a source here; LoadBanner sets its image and tap target, so it stays empty
		/// until the page first appears.
		/// </summary>
		Image banniereBrimeto = new Image();


		public MainPage()
		{
			this.BindingContext = _viewModel;

			BuildView();

			if (Device.OS == TargetPlatform.Android)
			{
				Navigation.PushAsync (new Pub(4));
			}
			else {
				Navigation.PushAsync (new Pub (4));
			}
		}

		/// <summary>
		/// Static initializers run before any instance constructor, so this is ready when the
		/// constructor assigns BindingContext, even though it is declared below it.
		/// </summary>
		private static MainPageVM _viewModel = new MainPageVM();


		private void BuildView()
		{
			Title = "Home";
			this.SetBinding(IsBusyProperty, "IsBusy");
			this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
			NavigationPage.SetHasNavigationBar (this, true);

			

			Grid DashGrid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 0, 0, 10)
			};


			// Seven equal-height rows and four equal-width columns; each tile's Row and Column
			// from the dash data index into this 7 by 4 grid.
			List<int> rows = Enumerable.Range(0, 7).ToList();
			foreach (int r in rows)
			{
				DashGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			}

			List<int> columns = Enumerable.Range(0, 4).ToList();
			foreach (int c in columns)
			{
				DashGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			}


			List<DashSquare> squareLst = DataBase.DashData.GetDashData();
			DashWidgetView widget;
			foreach (var square in squareLst)
			{
				widget = new DashWidgetView(square);

				// The foreach variable is captured per iteration, so each tile's handler tests its
				// own square.
				widget.Tapped += (sender, e) =>
				{
					// Tiles whose text is BRIMETO or POSTERS open a website and return, so e.Page
					// is never used for them.
					if (square.Text.ToUpper().Equals("BRIMETO")){
				        if(DateTime.Compare(DateTime.Now, new DateTime(2016, 03, 15, 12, 30, 00)) > 0){
							Device.OpenUri(new Uri("http://offer-b.sponsor.example/"));
						}else{
							Device.OpenUri(new Uri("http://offer-a.sponsor.example/"));
						}

						return;
					}
					if (square.Text.ToUpper().Equals("POSTERS"))
					{
						Device.OpenUri(new Uri("http://posters.congress.example/"));
						return;
					}

					// e.Page is a type created through its parameterless constructor, and the
					// as-cast gives null for a type that is not a Page. The result goes onto the
					// root page's navigation stack, not this page's.
					var page = Activator.CreateInstance(e.Page) as Page;
					Application.Current.MainPage.Navigation.PushAsync(page);

				};

				DashGrid.Children.Add(widget, square.Column, square.Row);
			}


			Image imageH = new Image
			{
				Source = "header.png",
				Aspect = Aspect.Fill
			};

			// The header covers all four columns and rows 0 to 2. The banner added next covers
			// only row 0 and sits above the header because it was added later.
			DashGrid.Children.Add(imageH, 0, 4, 0, 3);


			banniereBrimeto.Aspect = Aspect.Fill;
			DashGrid.Children.Add(banniereBrimeto, 0, 4, 0, 1);





			RelativeLayout layout = new RelativeLayout();

			layout.Children.Add(DashGrid, 
				Constraint.Constant(0),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) => { return parent.Width; }),
				Constraint.RelativeToParent((parent) => { return parent.Height; }));

			if(Device.OS == TargetPlatform.iOS || Device.OS == TargetPlatform.Android)
			{ 
				ToolbarItem refreshMenu = new ToolbarItem
				{
					Icon = "refresh.png",
					Text = "Refresh",
					Priority = 1,
					Order = ToolbarItemOrder.Primary
				};
				refreshMenu.SetBinding(MenuItem.CommandProperty, "RefreshData");
				ToolbarItems.Add(refreshMenu);
			}

			Content = layout;


		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			LoadBanner();
			MainPageVM.GetNbNews ();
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

			// OnAppearing calls this on every appearance, so clearing first keeps a single
			// recognizer instead of stacking one per appearance.
			this.banniereBrimeto.GestureRecognizers.Clear();
			this.banniereBrimeto.GestureRecognizers.Add(tapGestureRecognizer);
		}
	}
}
