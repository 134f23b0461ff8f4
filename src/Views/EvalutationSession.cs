/*
 * Lists the sessions for a given date and room, grouped by key. Selecting a row opens
 * EvaluationPresentation for that session's PRS_FK_SESSION, with the same date and room passed
 * along. On Android a search bar sends every text change to the view model's Search method. The
 * date and room are kept in fields because the selection handler needs them after construction.
 */
using Xamarin.Forms;
using ALTELIN.Util;
using ALTELIN.ViewModels;

namespace ALTELIN.Views
{
	public class EvalutationSession : ContentPage
	{
		private EvalutationSessionVM _viewModel;

		/// <summary>
		/// These are stored only so they can be passed to the presentation page when a row is
		/// tapped.
		/// </summary>
		private string _date;
		private string _room;

		public EvalutationSession (string date, string room) 
		{
			_date = date;
			_room = room;
			_viewModel = new EvalutationSessionVM (date, room);

			BindingContext = _viewModel;

			BuildView ();
		}

		private void BuildView()
		{
			Title = "Evaluation";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			this.SetBinding(IsBusyProperty, "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);

			var mainContent = new StackLayout { };

			if (Device.OS == TargetPlatform.WinPhone) {
				var HeaderTitle = new Label{
					Text = "Evaluation",
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};
				var Header = new StackLayout {
					Padding = new Thickness (25, 10, 25, 10),
					Children = {

						HeaderTitle
					}
				};

				mainContent.Children.Add (Header);
			}

			var lstEvaluation = new ListView (ListViewCachingStrategy.RetainElement) {
				ItemTemplate = new DataTemplate (typeof (CellSessionChoice)),
				SeparatorVisibility = SeparatorVisibility.None,
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true,
				IsGroupingEnabled = true,
				GroupDisplayBinding = new Binding ("Key"),
				GroupShortNameBinding = new Binding("Key"),
				GroupHeaderTemplate = new DataTemplate (typeof (HeaderCellProgram))

			};
			// Session must be a collection of keyed groups. Key is used for the header text and
			// for the short names in the group index.
			lstEvaluation.SetBinding (ItemsView<Cell>.ItemsSourceProperty, "Session");

			lstEvaluation.ItemSelected += (sender, e) => {
				// Setting SelectedItem to null further down raises this event again, and this
				// check ignores that second call.
				if (e.SelectedItem == null)
					return;

				// The items in Session must be ProgramVM instances to supply PRS_FK_SESSION.
				var selected = e.SelectedItem as ProgramVM;

				// Clearing the selection after navigating lets the same row be tapped again later.
				Navigation.PushAsync(new EvaluationPresentation (_date, _room, selected.PRS_FK_SESSION));

				((ListView)sender).SelectedItem = null;

			};

			// The search bar exists only on Android, where it filters through the view model's
			// Search.
			if (Device.OS == TargetPlatform.Android) {

				var search = new SearchBar {
					TextColor = Color.Black,
					BackgroundColor = Color.Transparent
				};

				search.TextChanged += (sender, e) => {
					_viewModel.Search (e.NewTextValue);
				};

				mainContent.Children.Add (search);
			}

			mainContent.Children.Add (lstEvaluation);

			this.Content = mainContent;
		}
			
		public class CellSessionChoice : ViewCell
		{
			public CellSessionChoice ()
			{
				var sesName = new Label {
					Style = StyleApp.TitleSatellite,
					LineBreakMode = LineBreakMode.WordWrap
				};
				sesName.SetBinding (Label.TextProperty, "SES_NAME");

				var viewCell = new StackLayout {
					Padding = 15,
					Children = {
						sesName
					}
				};

				// The row background comes from each item's ColorCell value.
				viewCell.SetBinding (VisualElement.BackgroundColorProperty, "ColorCell");

				View = viewCell;
			}
		}


		public class HeaderCellProgram : ViewCell
		{
			public HeaderCellProgram()
			{
				var label = new Label { TextColor = Color.Black };
				label.SetBinding (Label.TextProperty, "Key");

				var viewCell = new StackLayout {
					BackgroundColor = StyleApp.COLOR_HEADER,
					Padding = 7,
					Children = { label }
				};

				View = viewCell;
			}
		}
	}


}
