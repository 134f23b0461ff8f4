/*
 * Builds a sponsor list page for one of three tiers, the cell templates its lists use, and a
 * separate static treats page. The Sponsors constructor stores the tier, makes a SponsorsVM for it
 * the binding context, then builds a seven-row grid: the tier's grouped ListView fills the top six
 * rows and a banner image fills the last. Tapping a sponsor pushes an ExhibitorProfile for that
 * item and clears the selection. Each time the page appears, LoadBanner chooses the banner image
 * and its tap link by comparing the current time with a fixed cutoff.
 */
#region NameSpace

using System;
using System.Linq;
using ALTELIN.ViewModels;
using Xamarin.Forms;
using ALTELIN.Util;
using ALTELIN.Views;

#endregion

namespace ALTELIN.Views {
    #region Sponsors

    public class Sponsors : ContentPage {
        #region Field

        /// <summary>
        /// Created once per page for the chosen tier and used as the BindingContext for every
        /// binding in BuildView.
        /// </summary>
        private readonly SponsorsVM _viewModel;
        /// <summary>
        /// Tier selector read once by BuildView: 1 gives Platinum, 2 Gold, 3 Silver; any other
        /// value adds no list and leaves Title unset.
        /// </summary>
        private int categorie;

        #endregion

        #region Constructor

        public Sponsors(Int32 cat) {
            categorie = cat;
            _viewModel = new SponsorsVM(cat);
            // The context is set before BuildView, so the bindings created there resolve against
            // this view model as soon as they are made.
            BindingContext = _viewModel;
            BuildView();
        }

        #endregion

        #region BuildView

        void BuildView() {
            NavigationPage.SetHasNavigationBar(this, true);
            BackgroundColor = StyleApp.COLOR_BACKGROUND;
            // Mirrors the view model's IsBusy onto the page, so the page's busy indicator follows
            // the loading state.
            this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

            Grid grid = new Grid();

            #region RowDefinitions

            // Seven equal star rows, each one seventh of the height. The lists take rows 0 to 5
            // and the banner takes row 6, which splits the height 6:1.
            foreach (var item in Enumerable.Range(0, 7).ToList()) {
                grid.RowDefinitions.Add(new RowDefinition {
                    Height = new GridLength(1, GridUnitType.Star)
                });
            }

            #endregion

            #region ColumnDefinitions

            // A single star column fills the full width.
            foreach (var item in Enumerable.Range(0, 1).ToList()) {
                grid.ColumnDefinitions.Add(new ColumnDefinition {
                    Width = new GridLength(1, GridUnitType.Star)
                });
            }

            #endregion

            #region Title Page WP8

            if (Device.OS == TargetPlatform.WinPhone) {
                Label titleCategorie = new Label {
                    Text = "Sponsors",
                    TextColor = StyleApp.COLOR_TITLE_WP,
                    FontSize = 60,
                };

                var stack = new StackLayout {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = {
                        titleCategorie
                    }
                };

                // Children.Add(view, left, right, top, bottom) treats right and bottom as
                // exclusive, so this places the title in column 0, row 0 only.
                grid.Children.Add(stack, 0, 1, 0, 1);
            }

            #endregion

            #region Platinum

            if (categorie == 1) {
                // RetainElement keeps one cell per item. With grouping on, each group in ObsvPlat
                // must expose a Key property, which supplies both the header text and the short
                // jump-list name.
                ListView obsvPlatinum = new ListView(ListViewCachingStrategy.RetainElement) {
                    ItemTemplate = new DataTemplate(typeof(CellSponsor)),
                    SeparatorVisibility = SeparatorVisibility.None,
                    BackgroundColor = Color.Transparent,
                    HasUnevenRows = true,
                    IsGroupingEnabled = true,
                    GroupDisplayBinding = new Binding("Key"),
                    GroupShortNameBinding = new Binding("Key"),
                    GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellSponsor))
                };

                obsvPlatinum.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ObsvPlat");

                // Setting SelectedItem back to null raises ItemSelected again with a null item,
                // which the guard skips. Clearing it lets the same sponsor be tapped again after
                // returning.
                obsvPlatinum.ItemSelected += (object s, SelectedItemChangedEventArgs e) =>
                {
                    if (e.SelectedItem == null)
                        return;
                    // PushAsync is not awaited, so the selection is cleared right away while
                    // navigation goes on.
                    Navigation.PushAsync(new ExhibitorProfile(e.SelectedItem as ExhibitorVM));

                    ((ListView)s).SelectedItem = null;
                };

                // Rows 0 to 5, because the bottom index 6 is exclusive.
                grid.Children.Add(obsvPlatinum, 0, 1, 0, 6);
                Title = "Platinum Sponsors";
            }

            #endregion

            #region Gold

            else if (categorie == 2) {
                // Built the same way as the Platinum list, but the items come from ObsvGold.
                ListView obsvGold = new ListView(ListViewCachingStrategy.RetainElement) {
                    ItemTemplate = new DataTemplate(typeof(CellSponsor)),
                    SeparatorVisibility = SeparatorVisibility.None,
                    BackgroundColor = Color.Transparent,
                    HasUnevenRows = true,
                    IsGroupingEnabled = true,
                    GroupDisplayBinding = new Binding("Key"),
                    GroupShortNameBinding = new Binding("Key"),
                    GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellSponsor))
                };

                obsvGold.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ObsvGold");

                obsvGold.ItemSelected += (object s, SelectedItemChangedEventArgs e) =>
                {
                    if (e.SelectedItem == null)
                        return;
                    Navigation.PushAsync(new ExhibitorProfile(e.SelectedItem as ExhibitorVM));

                    ((ListView)s).SelectedItem = null;
                };

                grid.Children.Add(obsvGold, 0, 1, 0, 6);
                Title = "Gold Sponsors";
            }

            #endregion

            #region Silver

            else if (categorie == 3) {
                // Same as the other tiers except that rows use CellSponsorSilver, which shows only
                // the company name.
                ListView obsvSilver = new ListView(ListViewCachingStrategy.RetainElement) {
                    ItemTemplate = new DataTemplate(typeof(CellSponsorSilver)),
                    SeparatorVisibility = SeparatorVisibility.None,
                    BackgroundColor = Color.Transparent,
                    HasUnevenRows = true,
                    IsGroupingEnabled = true,
                    GroupDisplayBinding = new Binding("Key"),
                    GroupShortNameBinding = new Binding("Key"),
                    GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellSponsor))
                };

                obsvSilver.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ObsvSilver");

                obsvSilver.ItemSelected += (object s, SelectedItemChangedEventArgs e) =>
                {
                    if (e.SelectedItem == null)
                        return;
                    Navigation.PushAsync(new ExhibitorProfile(e.SelectedItem as ExhibitorVM));

                    ((ListView)s).SelectedItem = null;
                };

                grid.Children.Add(obsvSilver, 0, 1, 0, 6);
                Title = "Silver Sponsors";
            }

            #endregion

            #region BannerMasimo
            // The banniereMasimo field is initialised before the constructor body runs, so it
            // already exists here. Its Source and tap handler are filled in later by LoadBanner.
            // Aspect.Fill stretches the image to the whole row, ignoring its aspect ratio.
            banniereMasimo.Aspect = Aspect.Fill;

            if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.iOS) {
                grid.Children.Add(banniereMasimo, 0, 1, 6, 7);
            } else {
                grid.Children.Add(banniereMasimo, 0, 1, 6, 7);
            }
            // The grid becomes the page content only after every child has been added.
            Content = grid;

            #endregion
        }

        #endregion

        #region OnAppearing

        protected override void OnAppearing() {
            base.OnAppearing();
            // Runs on every appearance, not only the first, so coming back to the page checks the
            // banner again against the current time.
            LoadBanner();
        }

        #endregion

        #region LoadBanner

        /// <summary>
        /// Shared by BuildView, which places it in the grid, and LoadBanner, which sets its image
        /// and tap action.
        /// </summary>
        Image banniereMasimo = new Image();

        void LoadBanner() {
            TapGestureRecognizer tpBannerMas = new TapGestureRecognizer();
            // The cutoff is a fixed local time, and DateTime.Now is the device's local clock, so
            // the banner switches at that wall-clock moment in the device's time zone.
            DateTime dateFin = new DateTime(2016, 03, 15, 12, 30, 00);

            // Compare returns a positive value only when now is strictly later than the cutoff, so
            // exactly at the cutoff the second banner is still shown.
            if (DateTime.Compare(DateTime.Now, dateFin) > 0) {
                banniereMasimo.Source = "BannerB.png";

                tpBannerMas.Tapped += (s, e) => {
                    Device.OpenUri(new Uri("http://www.masimo.co.uk/ORI/"));
                };
            }

            else {
                banniereMasimo.Source = "BannerA.png";

                tpBannerMas.Tapped += (s, e) => {
                    Device.OpenUri(new Uri("http://www.masimo.com/ICUFuture"));
                };
            }

            // LoadBanner builds a new recognizer on every call, so older ones are removed first.
            // Without Clear, each appearance would add one more recognizer and a single tap would
            // open the link several times.
            banniereMasimo.GestureRecognizers.Clear();
            banniereMasimo.GestureRecognizers.Add(tpBannerMas);
        }

        #endregion
    }

    #endregion

    #region CellSponsor

    public class CellSponsor : ViewCell {
        /// <summary>
        /// Row template for the Platinum and Gold lists: a 100×100 logo from PathLogo next to a
        /// stack holding the company name (SOCIETE) and its stands (ListStand). The row background
        /// comes from the item's ColorCell.
        /// </summary>
        public CellSponsor() {
            var grid = new Grid {
                Padding = 10,
                RowSpacing = 5,
                ColumnSpacing = 10,
                RowDefinitions = {
                    new RowDefinition {
                        Height = GridLength.Auto
                    }
                },
                ColumnDefinitions = {
                    new ColumnDefinition {
                        // Both columns are Auto width, so each one sizes to its content instead of
                        // sharing the row.
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition {
                        Width = GridLength.Auto
                    }
                }
            };

            // The background is bound per item, so each row can take its own colour from the view
            // model.
            grid.SetBinding(VisualElement.BackgroundColorProperty, "ColorCell");

            Image image = new Image {
                HeightRequest = 100,
                WidthRequest = 100
            };
            // The logo column is fixed by the 100-unit request, so rows line up whatever image
            // size PathLogo points to.
            image.SetBinding(Image.SourceProperty, "PathLogo");

            Label title = new Label {
                Style = StyleApp.TitleSponsor
            };
            title.SetBinding(Label.TextProperty, "SOCIETE");

            Label labelStand = new Label {
                Style = StyleApp.Stand
            };
            // Placed under the name in the same stack, so a long stand list makes the row taller,
            // which HasUnevenRows on the list allows.
            labelStand.SetBinding(Label.TextProperty, "ListStand");


            var stack = new StackLayout {
                Children = {
                    title,
                    labelStand
                }
            };

            grid.Children.Add(image, 0, 0);
            grid.Children.Add(stack, 1, 0);
            View = grid;
        }
    }

    #endregion

    #region CellSponsorSilver

    public class CellSponsorSilver : ViewCell {
        /// <summary>
        /// Row template for the Silver list: the same padded grid and ColorCell background as
        /// CellSponsor, but only the company name, with no logo or stand text.
        /// </summary>
        public CellSponsorSilver() {
            var grid = new Grid {
                Padding = 10,
                RowSpacing = 5,
                ColumnSpacing = 10,
                RowDefinitions = {
                    new RowDefinition {
                        Height = GridLength.Auto
                    }
                },
                ColumnDefinitions = {
                    new ColumnDefinition {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition {
                        Width = GridLength.Auto
                    }
                }
            };

            grid.SetBinding(VisualElement.BackgroundColorProperty, "ColorCell");

            Label title = new Label {
                Style = StyleApp.TitleSponsor
            };
            title.SetBinding(Label.TextProperty, "SOCIETE");

            var stack = new StackLayout {
                Children = {
                    title
                }
            };

            // The name stack goes in column 1, and column 0 is left empty.
            grid.Children.Add(stack, 1, 0);
            View = grid;
        }
    }

    #endregion

    #region HeaderCell

    public class HeaderCellSponsor : ViewCell {
        /// <summary>
        /// Group header template: the group's Key shown in black on the header colour, used by
        /// every tier's list.
        /// </summary>
        public HeaderCellSponsor() {
            var title = new Label {
                TextColor = Color.Black
            };

            title.SetBinding(Label.TextProperty, "Key");

            var stack = new StackLayout {
                BackgroundColor = StyleApp.COLOR_HEADER,
                Padding = 7,
                Children = { title }
            };
            View = stack;
        }

    }

    #endregion



    /// <summary>
    /// Static information page that lists the treats in one formatted label, wrapped in a
    /// ScrollView so the long text can scroll.
    /// </summary>
    public class Treats : ContentPage {
        public Treats() {
            BuildView();
        }

        void BuildView() {
            Title = "Treats";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;
            // Keeps the navigation bar visible so the Title is shown and the user can go back.
            NavigationPage.SetHasNavigationBar(this, true);
            StackLayout stackGlobal = new StackLayout {
                Padding = new Thickness(15, 25, 15, 25)
            };

            // Only on Windows Phone is a large in-page title added above the text.
            if (Device.OS == TargetPlatform.WinPhone) {
                Label titleCategorie = new Label {
                    Text = "Treats",
                    TextColor = StyleApp.COLOR_TITLE_WP,
                    FontSize = 60,
                };

                var stack = new StackLayout {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = {
                        titleCategorie
                    }
                };

                stackGlobal.Children.Add(stack);
            }

            Label titre = new Label() {
                Text = "Give yourself a treat !"
            };

            Label label = new Label {
                TextColor = Color.Black
            };

            // The spans join into one label's text. Bold and italic apply to each span separately,
            // and the embedded line breaks separate the entries. An asterisk marks the items
            // covered by the final italic note.
            FormattedString fsLabel = new FormattedString();
            fsLabel.Spans.Add(new Span { Text = "Tuesday to Friday\n\n", FontAttributes = FontAttributes.Bold });
            fsLabel.Spans.Add(new Span { Text = "     - Free drinks ", FontAttributes = FontAttributes.Bold });
            fsLabel.Spans.Add(new Span { Text = "can be obtained all day long at the \"Coffee Area\"\n\n" });
            fsLabel.Spans.Add(new Span { Text = "From 10:30 to 12:00\n\n" });
            fsLabel.Spans.Add(new Span { Text = "     - Taste our delicious " });
            fsLabel.Spans.Add(new Span { Text = "soup*\n\n", FontAttributes = FontAttributes.Bold });
            fsLabel.Spans.Add(new Span { Text = "From 15:30 to 16:30\n\n" });
            fsLabel.Spans.Add(new Span { Text = "     - Receive a " });
            fsLabel.Spans.Add(new Span { Text = "Belgian treat\n\n", FontAttributes = FontAttributes.Bold });
            fsLabel.Spans.Add(new Span { Text = "From 10:00 to 12:00 & 13:30 to 14:30\n\n" });
            fsLabel.Spans.Add(new Span { Text = "     - Enjoy our " });
            fsLabel.Spans.Add(new Span { Text = "chocolate fountain*\n\n", FontAttributes = FontAttributes.Bold });
            fsLabel.Spans.Add(new Span { Text = "And don’t forget to collect your " });
            fsLabel.Spans.Add(new Span { Text = "photo magnet!*\n\n", FontAttributes = FontAttributes.Bold });
            fsLabel.Spans.Add(new Span { Text = "*Until stocks exhausted", FontAttributes = FontAttributes.Italic });

            label.FormattedText = fsLabel;

            stackGlobal.Children.Add(titre);
            stackGlobal.Children.Add(label);

            // The ScrollView is the page content, so text taller than the screen can be scrolled
            // instead of being cut off.
            var scroll = new ScrollView {
                Content = stackGlobal
            };

            Content = scroll;
        }
    }
}
