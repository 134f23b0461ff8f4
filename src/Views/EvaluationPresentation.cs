/*
 * Builds the evaluation page for one session. It shows that session's presentations in a grouped
 * list, and each cell can be rated with stars. The constructor creates the view model from the
 * date, room and session key, sets it as the binding context, and then builds the controls. All
 * displayed data comes through bindings to that view model.
 */
using Xamarin.Forms;
using ALTELIN.ViewModels;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class EvaluationPresentation : ContentPage
	{
		private readonly EvaluationPresentationVM _viewModel;

		/// <summary>
		/// prs_fk_session is the PRS_FK_SESSION value of the session chosen on EvalutationSession,
		/// passed on unchanged to the view model together with the date and room.
		/// </summary>
		public EvaluationPresentation (string date, string room, double prs_fk_session ) 
		{
			_viewModel = new EvaluationPresentationVM (date, room, prs_fk_session);

			BindingContext = _viewModel;

			BuildView ();
		}

		private void BuildView()
		{
			Title = "Evaluation";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			// Binding IsBusy lets the view model show the page's busy indicator while it loads
			// data.
			this.SetBinding(IsBusyProperty, "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);

			var mainContent = new StackLayout { };

			// Only on Windows Phone is a large title label added above the list.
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


			// The bound collection must hold groups that expose a Key property, because both the
			// group display binding and the header cell bind "Key".
			var lstEvaluation = new ListView (ListViewCachingStrategy.RetainElement) {
				ItemTemplate = new DataTemplate (typeof (CellPresentation)),
				SeparatorVisibility = SeparatorVisibility.None,
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true,
				IsGroupingEnabled = true,
				GroupDisplayBinding = new Binding ("Key"),
				GroupHeaderTemplate = new DataTemplate (typeof (HeaderCellPresentation))
			};
			// Obsv is the grouped collection on the view model, and each item in it is rendered by
			// CellPresentation.
			lstEvaluation.SetBinding (ItemsView<Cell>.ItemsSourceProperty, "Obsv");

			mainContent.Children.Add (lstEvaluation);

			this.Content = mainContent;
		}

		public class CellPresentation : ViewCell
		{
			public CellPresentation()
			{
				var SefName = new Label { Style = StyleApp.SefName };
				SefName.SetBinding (Label.TextProperty, "SEF_NAME");

				var SesName = new Label { Style = StyleApp.SesName };
				SesName.SetBinding (Label.TextProperty, "SES_NAME");

				var PrsName = new Label { Style = StyleApp.PrsName };
				PrsName.SetBinding (Label.TextProperty, "PRS_NAME");

				var PrsDate = new Label { Style = StyleApp.PrsDate };
				PrsDate.SetBinding (Label.TextProperty, "DATE_PRS");

				var ListMod = new Label { Style = StyleApp.ListMod };
				ListMod.SetBinding (Label.TextProperty, "ListMod");

				var rating = new RatingStars();
				// With two-way mode, a rating the user picks is written back to the item's Rating
				// property.
				rating.SetBinding(RatingStars.RatingProperty, "Rating", BindingMode.TwoWay);

				var viewCell = new StackLayout {
					Padding = 15,
					Children = {
						SefName,
						SesName,
						PrsName,
						PrsDate,
						ListMod,

						rating
					}
				};

				// Each item supplies its own row color through ColorCell.
				viewCell.SetBinding (VisualElement.BackgroundColorProperty, "ColorCell");

				View = viewCell;
			}
		}

		public class HeaderCellPresentation : ViewCell
		{
			public HeaderCellPresentation()
			{
				var label = new Label { TextColor = Color.Black };
				label.SetBinding (Label.TextProperty, "Key");

				var viewCell = new StackLayout {
					BackgroundColor = StyleApp.COLOR_HEADER,
					Padding = 3,
					Children = { label }
				};

				View = viewCell;
			}
		}
	}
}
