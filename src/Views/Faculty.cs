/*
 * Shows a grouped speaker list from SpeakerVM, built either with no argument or with psp_id passed
 * to the SpeakerVM constructor. Both constructors set the binding context before BuildView, so the
 * bindings made there resolve against that view model. Views are stacked vertically: a title on
 * Windows Phone, a search bar on iOS that forwards text to Search, and then the list. Choosing a
 * row opens FacultySpeaker with the speaker's last and first names joined by a space.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;

namespace ALTELIN.Views
{
	public class Faculty : ContentPage
	{
		/// <summary>
		/// Assigned only in the constructors and captured later by the search handler.
		/// </summary>
		readonly SpeakerVM _viewModel;

		public Faculty()
		{
			_viewModel = new SpeakerVM ();
			BindingContext = _viewModel;
			BuildView();
		}

		public Faculty(double psp_id)
		{
			_viewModel = new SpeakerVM(psp_id);
			BindingContext = _viewModel;
			BuildView();
		}
		void BuildView()
		{
			Title = "Faculty";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			this.SetBinding(Page.IsBusyProperty, "IsBusy");
			NavigationPage.SetHasNavigationBar(this, true);

			// Children are stacked in the order they are added, so any title or search bar sits
			// above the list.
			var slp = new StackLayout();

			if(Device.OS == TargetPlatform.WinPhone)
			{
				var title = new Label
				{
					Text = "Faculty",
					TextColor = ALTELIN.Util.StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};

				StackLayout titlePage;

				titlePage = new StackLayout
				{
					Padding = new Thickness(25, 10, 25, 10),
					Children = { title }
				};

				slp.Children.Add(titlePage);
			}
            {

			var ListPage = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				ItemTemplate = new DataTemplate(typeof(CellSpeaker)),
				SeparatorVisibility = SeparatorVisibility.None,
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true,
				IsGroupingEnabled = true,
				GroupShortNameBinding = new Binding("Key"),
				GroupDisplayBinding = new Binding("Key"),
               GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellSpeaker))
			};
            
			ListPage.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Obsv");

			ListPage.ItemSelected += (sender, e) =>
			{
				// Clearing SelectedItem at the end of this handler fires it again with null, and
				// this return ignores that call.
				if (e.SelectedItem == null)
				{
					return;
				}
				// Builds "last first": for example, SpeakLN "Smith" and SpeakFN "Ann" give "Smith
				// Ann". This name is the only value passed to FacultySpeaker, and the two empty
				// strings fill its other parameters.
				string name = (e.SelectedItem as ProgramVM).SpeakLN + " " +(e.SelectedItem as ProgramVM).SpeakFN;

				this.Navigation.PushAsync(new FacultySpeaker(string.Empty, string.Empty, name));
				((ListView)sender).SelectedItem = null;
			};

			if(Device.OS == TargetPlatform.iOS)
			{
				var sb = new SearchBar
				{
					TextColor = Color.Black,
					BackgroundColor = Color.Transparent
				};
				sb.TextChanged += (sender, e) => {
					    _viewModel.Search(e.NewTextValue);
				};

				slp.Children.Add(sb);
			}
            slp.Children.Add(ListPage);

            Content = slp;
            }

		}

		/// <summary>
		/// Nested inside Faculty, this row shows SpeakerLNAndFN above CountryAndCity, with each
		/// item's ColorCell as its background.
		/// </summary>
		public class CellSpeaker : ViewCell
		{
			public CellSpeaker()
			{
				var nameSpeaker = new Label { Style = ALTELIN.Util.StyleApp.SpeakerFNAndLn };
				nameSpeaker.SetBinding(Label.TextProperty, "SpeakerLNAndFN");

				var countrySpeaker = new Label { Style = ALTELIN.Util.StyleApp.SpeakerCountry };
				countrySpeaker.SetBinding(Label.TextProperty, "CountryAndCity");

				StackLayout cellWrapper;
				cellWrapper = new StackLayout
				{
					Padding = 15,
					Children = { nameSpeaker, countrySpeaker }
				};

				// Resolves to VisualElement.BackgroundColorProperty through the enclosing Faculty
				// page, because ViewCell does not declare that property.
				cellWrapper.SetBinding(BackgroundColorProperty, "ColorCell");

				View = cellWrapper;
			}

		}

		/// <summary>
		/// Group header showing the group's Key in black on the header color.
		/// </summary>
		public class HeaderCellSpeaker : ViewCell
			{


				public HeaderCellSpeaker()
				{

					var name = new Label {TextColor = Color.Black};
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


}
