/*
 * Shows the presentations of one session as a list grouped under header rows, built from the view
 * model's Obsv collection. The page is created with the date, room, speaker and session value
 * passed down from the sessions page. Tapping a presentation opens a Faculty page for its PSP_ID.
 * Each presentation cell also carries a context action that adds it to or removes it from the
 * user's congress through the shared database instance, then rebuilds its own menu.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class ProgramLvl2 : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and also used as BindingContext, so every binding path on
        /// this page resolves against it.
        /// </summary>
        private readonly ProgramLVL2VM _viewModel;

        /// <summary>
        /// prs_session is the PRS_FK_SESSION of the session chosen on the previous page; all four
        /// values are passed unchanged to the view model.
        /// </summary>
        public ProgramLvl2(string date, string room, string lnAndfnSpeaker, double prs_session)
        {
            _viewModel = new ProgramLVL2VM(date, room, lnAndfnSpeaker,prs_session);
            BindingContext = _viewModel;
            BuildView();
        }

        private void BuildView()
        {
            Title = "Presentations";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;
            // The page's IsBusy follows the view model's IsBusy property.
            this.SetBinding(IsBusyProperty, "IsBusy");
            NavigationPage.SetHasNavigationBar(this, true);
            StackLayout stackLayout = new StackLayout();
            #region Commenter des éléments pour les non WP
            // Only on Windows Phone is a 60-point title label placed above the list; other
            // platforms show just Title.
            if (Device.OS == TargetPlatform.WinPhone)
            {
                Label LblTitle = new Label() { Text = "Presentations", TextColor = StyleApp.COLOR_TITLE_WP, FontSize = 60 };
                stackLayout.Children.Add(new StackLayout()
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = { LblTitle }
                });
            }
           
            // Grouped list: Obsv must hold groups whose Key is shown by HeaderCellPresentation,
            // with ProgramVM items rendered by CellPresentation. RetainElement keeps one cell per
            // item instead of recycling cells.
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

            // Selecting an item navigates and then clears the selection. The clear raises this
            // handler again with a null item, which the first check ignores, and it lets the same
            // row be tapped again.
            _listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null) return;
                Navigation.PushAsync(new Faculty((e.SelectedItem as ProgramVM).PSP_ID));
                ((ListView)sender).SelectedItem = null; //de-select
            };
            stackLayout.Children.Add(_listView);
            Content = stackLayout;
            #endregion
        }

        /// <summary>
        /// Each row stacks name, CRO_NAME, date, ListMod and the calendar status text, with its
        /// background bound to ColorCell.
        /// </summary>
        public class CellPresentation : ViewCell
        {
            public CellPresentation()
            {
                Label prsName = new Label() { Style = StyleApp.SefName };
                prsName.SetBinding(Label.TextProperty, "PRS_NAME");

                Label prsDate = new Label() { Style = StyleApp.PrsDate };
                prsDate.SetBinding(Label.TextProperty, "DATE_PRS");

                Label listMod = new Label() { Style = StyleApp.ListMod };
                listMod.SetBinding(Label.TextProperty, "ListMod");

                Label strIsInCal = new Label() { Style = StyleApp.CalendarCell };
                strIsInCal.SetBinding(Label.TextProperty, "IsInCalString");

                Label strCro = new Label() { Style = StyleApp.maxMinDate };
                strCro.SetBinding(Label.TextProperty, "CRO_NAME");

                var contentStack = new StackLayout
                {
                    Padding = 15,
                    Children =
                    {
                        prsName,
                        strCro,
                        prsDate,
                        listMod,
                        strIsInCal,
                    }
                };
                // Set the View.
                contentStack.SetBinding(StackLayout.BackgroundColorProperty, "ColorCell");
                View = contentStack;
            }
            /// <summary>
            /// Rebuilds the context menu whenever the cell gets a new item. The old actions are
            /// cleared first so a row never accumulates menu items, then exactly one item is added
            /// according to IsInCal.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                // A null context occurs while the cell is unbound, and there is nothing to build
                // then.
                if (BindingContext == null) return;
                ContextActions.Clear();
                var viewModel = BindingContext as ProgramVM;
                if (viewModel.IsInCal == false)
                {
                    var menuItem = new MenuItem()
                    {
                        Text = "Add to my congress",
                    };
                    // Writes the change through UCC.INSTANCE with the presentation's PRS_ID, sets
                    // IsInCal in memory and calls this method again so the menu switches to the
                    // remove item.
                    menuItem.Clicked += (sender, e) =>
                    {
                        DataBase.UCC.INSTANCE.SetIsInCalednar(viewModel.PRS_ID);
                        viewModel.IsInCal = true;
                        OnBindingContextChanged();
                    };
                    ContextActions.Add(menuItem);
                }
                else
                {
                    var menuItem = new MenuItem()
                    {
                        Text = "Remove to my congress",
                    };
                    // Makes the same database call as the add branch; only the local flag differs,
                    // after which the menu is rebuilt to offer adding again.
                    menuItem.Clicked += (sender, e) =>
                    {
                        DataBase.UCC.INSTANCE.SetIsInCalednar(viewModel.PRS_ID);
                        viewModel.IsInCal = false;
                        OnBindingContextChanged();
                    };
                    ContextActions.Add(menuItem);
                }

            }
        }
        /// <summary>
        /// Group header row showing the group's Key on the header colour.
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
