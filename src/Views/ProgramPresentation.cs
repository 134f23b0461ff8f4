/*
 * Lists the sessions found for a date, room and speaker, grouped under header rows from the view
 * model's Obsv. The three filter values are kept in fields. When a session is tapped, they are
 * handed to ProgramLvl2 together with the session's PRS_FK_SESSION, taking the user one level
 * further into the programme.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class ProgramPresentation : ContentPage
    {
        private readonly ProgramPresentationVM _viewModel;
        /// <summary>
        /// These three fields exist only to forward the same filter to the next page when an item
        /// is selected.
        /// </summary>
        private string _date;
        private string _room;
        private string _lnAndfnSpeaker;
        public ProgramPresentation(string date, string room, string lnAndfnSpeaker)
        {
            _date = date;
            _room = room;
            _lnAndfnSpeaker = lnAndfnSpeaker;
            // The view model receives the same values and becomes the page's BindingContext, so
            // Obsv and IsBusy are read from it.
            _viewModel = new ProgramPresentationVM(date, room, lnAndfnSpeaker);
            BindingContext = _viewModel;
            BuildView();
        }

        private void BuildView()
        {
            Title = "Sessions";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;
            this.SetBinding(IsBusyProperty, "IsBusy");
            NavigationPage.SetHasNavigationBar(this, true);
            StackLayout stackLayout = new StackLayout();
            #region Commenter des éléments pour les non WP
            // Windows Phone alone gets an extra large "Sessions" label above the list.
            if (Device.OS == TargetPlatform.WinPhone)
            {
                Label LblTitle = new Label() { Text = "Sessions", TextColor = StyleApp.COLOR_TITLE_WP, FontSize = 60 };
                stackLayout.Children.Add(new StackLayout()
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = { LblTitle }
                });
            }
           
            // Grouping is enabled, so Obsv must be a collection of keyed groups; headers bind Key
            // and rows are ProgramVM items.
            ListView _listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                ItemTemplate = new DataTemplate(typeof(CellPresentation)),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding("Key"),
                GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellPresentation))
            };

            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Obsv");

            // Uses the same null guard and de-select pattern as the presentations page: the reset
            // raises a null selection that returns early.
            _listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null) return;
                // The selected item is read as ProgramVM, and its PRS_FK_SESSION becomes the
                // session argument of ProgramLvl2.
                Navigation.PushAsync(new ProgramLvl2(_date, _room, _lnAndfnSpeaker, (e.SelectedItem as ProgramVM).PRS_FK_SESSION));
                ((ListView)sender).SelectedItem = null; //de-select
            };
            stackLayout.Children.Add(_listView);
            Content = stackLayout;
            #endregion
        }

        /// <summary>
        /// Session row with name, CRO_NAME and the DateMinMax range, coloured by ColorCell; unlike
        /// the presentations cell it has no context actions.
        /// </summary>
        public class CellPresentation : ViewCell
        {
            public CellPresentation()
            {
                Label sesName = new Label() { Style = StyleApp.SesName };
                sesName.SetBinding(Label.TextProperty, "SES_NAME");

                Label sesMinMax = new Label() { Style = StyleApp.maxMinDate };
                sesMinMax.SetBinding(Label.TextProperty, "DateMinMax");

                Label strCro = new Label() { Style = StyleApp.maxMinDate };
                strCro.SetBinding(Label.TextProperty, "CRO_NAME");

                var contentStack = new StackLayout
                {
                    Padding = 15,
                    Children =
                    {
                        sesName,
                        strCro,
                        sesMinMax,      
                    }
                };
                // Set the View.
                contentStack.SetBinding(StackLayout.BackgroundColorProperty, "ColorCell");
                View = contentStack;
            }
        }

        /// <summary>
        /// Header row for a group, showing its Key.
        /// </summary>
        public class HeaderCellPresentation : ViewCell
        {
            public HeaderCellPresentation()
            {
                Label name = new Label()
                {
                    TextColor = Color.Black
                };
                name.SetBinding(Label.TextProperty, "Key");
                View = new StackLayout()
                {
                    BackgroundColor = StyleApp.COLOR_HEADER,
                    Padding = 3,
                    Children = {
                    name
                }
                };
            }
        }
    }
}
