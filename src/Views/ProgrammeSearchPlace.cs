/*
 * Lists the rooms offered by RoomsChoiceVM for a given date and speaker, each row showing the room
 * name and its NbResult count. Picking a room opens ProgramPresentation for that room. This page
 * is therefore the entry to the room, session and presentation chain of pages.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class ProgrammeSearchPlace : ContentPage
    {
        private readonly RoomsChoiceVM _viewModel;
        private string _date;
        private string _room;
        /// <summary>
        /// Date and speaker are forwarded to the next page; _room is stored, but the room passed on
        /// comes from the selected row.
        /// </summary>
        private string _lnAndfnSpeaker;

        public ProgrammeSearchPlace(string date, string room, string lnAndfnSpeaker)
        {
            _date = date;
            _room = room;
            _lnAndfnSpeaker = lnAndfnSpeaker;
            // RoomsChoiceVM gets the constructor's own room argument, while navigation later uses
            // the tapped room name instead.
            _viewModel = new RoomsChoiceVM(date, room, lnAndfnSpeaker);
            BindingContext = _viewModel;
            BuildView();
        }

        private void BuildView()
        {
            Title = "Rooms";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;
            this.SetBinding(IsBusyProperty, "IsBusy");
            NavigationPage.SetHasNavigationBar(this, true);
            StackLayout stackLayout = new StackLayout();
            #region Commenter des éléments pour les non WP
            if (Device.OS == TargetPlatform.WinPhone)
            {
                Label LblTitle = new Label() { Text = "Rooms", TextColor = StyleApp.COLOR_TITLE_WP, FontSize = 60 };
                stackLayout.Children.Add(new StackLayout()
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = { LblTitle }
                });
            }
           
            // Ungrouped list, unlike the session and presentation pages: Obsv holds CategorieRooms
            // items directly.
            ListView _listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                ItemTemplate = new DataTemplate(typeof(CellRoomsChoice)),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true
            };

            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Obsv");

            // Clearing the selection lets the same room be opened again; the null that clearing
            // raises is ignored.
            _listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null) return;
                // The selected item is read as CategorieRooms, and its NomRooms replaces the room
                // value this page was opened with.
                var room = (e.SelectedItem as CategorieRooms).NomRooms;
                Navigation.PushAsync(new ProgramPresentation(_date, room, _lnAndfnSpeaker));
                ((ListView)sender).SelectedItem = null; //de-select
            };
            stackLayout.Children.Add(_listView);
            Content = stackLayout;
            #endregion
        }

        /// <summary>
        /// One horizontal row: the name stays left-aligned, while the count label expands to fill
        /// the rest and aligns its text to the end, pushing the number to the right edge.
        /// </summary>
        public class CellRoomsChoice : ViewCell
        {
            public CellRoomsChoice()
            {
                StackLayout res = new StackLayout();
                res.Padding = 15;
                res.Orientation = StackOrientation.Horizontal;
                Label nomRooms = new Label() { Style = StyleApp.TitleSponsor, HorizontalTextAlignment = TextAlignment.Start };
                nomRooms.SetBinding(Label.TextProperty, "NomRooms");

                Label nbRooms = new Label() { Style = StyleApp.InfoDetailsMeduim, HorizontalOptions = LayoutOptions.FillAndExpand , HorizontalTextAlignment = TextAlignment.End };
                nbRooms.SetBinding(Label.TextProperty, "NbResult");

                res.Children.Add(nomRooms);
                res.Children.Add(nbRooms);
                // The row background comes from each item's Color property.
                res.SetBinding(StackLayout.BackgroundColorProperty, "Color");
                // Set the View.
                View = res;
            }
        }
    }
}
