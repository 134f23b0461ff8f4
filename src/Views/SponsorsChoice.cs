/*
 * A page that lists sponsor categories from SponsorsChoiceVM and opens a Sponsors page for the
 * chosen tier. The view model is the binding context. Its IsBusy drives the page's busy state, and
 * its Obsv collection fills the list, with each row drawn by the nested CellCategorieSponsor.
 * Selecting a row maps the category name to a tier number, pushes that page, then clears the
 * selection.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class SponsorsChoice : ContentPage
    {
        private readonly SponsorsChoiceVM _viewModel = new SponsorsChoiceVM();

        public SponsorsChoice()
        {
            // Every binding made in BuildView, for the page, the list and the cells, reads from
            // this view model.
            BindingContext = _viewModel;
            BuildView();
        }

        private void BuildView()
        {
            Title = "Sponsors";

            BackgroundColor = StyleApp.COLOR_BACKGROUND;

            NavigationPage.SetHasNavigationBar(this, true);

            this.SetBinding(IsBusyProperty, "IsBusy");

            var stack = new StackLayout();

            // Only on Windows Phone does the page add its own large title above the list. Other
            // platforms show just the navigation bar title.
            if (Device.OS == TargetPlatform.WinPhone) stack.Children.Add(new StackLayout
            {
                Padding = new Thickness(25, 10, 25, 10),
                Children =
                {
                    new Label
                    {
                        Text = "Sponsors",
                        TextColor = StyleApp.COLOR_TITLE_WP,
                        FontSize = 60,
                    }
                }
            });

            var lvCategorie = new ListView()
            {
                ItemTemplate = new DataTemplate(typeof(CellCategorieSponsor)),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true
            };
            // Rows come from the view model's Obsv property. Each item must carry NomCategorie,
            // NbSponsors and Color for the cell bindings to show anything.
            lvCategorie.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Obsv");
            lvCategorie.ItemSelected += lvCategorie_ItemSelected;

            stack.Children.Add(lvCategorie);

            Content = stack;
        }

        public void lvCategorie_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at the end raises ItemSelected again with a null item, and
            // this return ignores that second call. Clearing it also lets the same row be picked
            // again later.
            if (e.SelectedItem == null) return;

            var nomCategorie = (e.SelectedItem as ViewModels.CategorieSponsors).NomCategorie;

            // The tier comes from the exact display name: Platinum is 1, Gold is 2 and Silver is
            // 3. Any other name opens nothing, but the selection is still cleared.
            if (nomCategorie.Equals("Platinum Sponsors"))
            {
                Navigation.PushAsync(new Sponsors(1));
            }
            else if (nomCategorie.Equals("Gold Sponsors"))
            {
                Navigation.PushAsync(new Sponsors(2));
            }
            else if (nomCategorie.Equals("Silver Sponsors"))
            {
                Navigation.PushAsync(new Sponsors(3));
            }

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Row template that puts the category name on the left and the sponsor count on the right,
        /// over a background bound to the item's Color.
        /// </summary>
        public class CellCategorieSponsor : ViewCell
        {

            public CellCategorieSponsor()
            {

                var labelName = new Label()
                {
                    Style = StyleApp.TitleSponsor,
                    HorizontalTextAlignment = TextAlignment.Start,
                };
                labelName.SetBinding(Label.TextProperty, "NomCategorie");

                // FillAndExpand takes the rest of the row's width, and end alignment pushes the
                // count to the right edge.
                var labelNbSponsors = new Label()
                {
                    Style = StyleApp.InfoDetailsMeduim,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                };
                labelNbSponsors.SetBinding(Label.TextProperty, "NbSponsors");


                var stack = new StackLayout
                {
                    Padding = 15,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                {
                    labelName, labelNbSponsors,
                }
                };
                stack.SetBinding(VisualElement.BackgroundColorProperty, "Color");

                View = stack;
            }
        }
    }


}
