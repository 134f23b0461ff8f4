/*
 * Shows a scrolling list of news messages taken from the MessagesVM view model's "Obsv"
 * collection. Each row is drawn by CellListNews from its "Date" and "Msg" values. A toolbar button
 * runs the view model's RefreshNews command, and the page's busy indicator follows the view
 * model's IsBusy.
 */
using ALTELIN.Util;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class News : ContentPage
    {

        ViewModels.MessagesVM _viewModel = new ViewModels.MessagesVM();

        public News()
        {
            // BuildView runs before BindingContext is set; the bindings it creates resolve once
            // the context is assigned on the next line.
            BuildView();
            BindingContext = _viewModel;
            this.SetBinding(Page.IsBusyProperty, "IsBusy");
        }

        void BuildView()
        {
            Title = "News";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;

            NavigationPage.SetHasNavigationBar(this, true);

            // Vertical StackLayout holding an optional title and the list.
            var gridInfo = new StackLayout();
            // Only Windows Phone gets the large in-page title label.
            if (Device.OS == TargetPlatform.WinPhone)
            {
                Label Titlelabel = new Label
                {
                    Text = "News",
                    TextColor = ALTELIN.Util.StyleApp.COLOR_TITLE_WP,
                    FontSize = 60
                };

                StackLayout stackTitle = new StackLayout
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children = {
                        { Titlelabel }
                    }
                };
                gridInfo.Children.Add(stackTitle);
            }

            // RecycleElement reuses cell instances, so each cell must take all of its content from
            // bindings, as CellListNews does. HasUnevenRows lets each row grow to fit a long
            // message.
            var listNews = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(CellListNews)),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true
            };

            listNews.SetBinding(ListView.ItemsSourceProperty, "Obsv");

            gridInfo.Children.Add(listNews);

            var refreshBtn = new ToolbarItem
            {
                Icon = "refresh.png",
                Text = "Refresh",
                Priority = 1,
				Order = ToolbarItemOrder.Primary,
                Command = _viewModel.RefreshNews
            };
            ToolbarItems.Add(refreshBtn);

            Content = gridInfo;
        }


        /// <summary>
        /// Shows the date above the message text, followed by a thin gray line that stands in for
        /// the hidden list separators.
        /// </summary>
        public class CellListNews : ViewCell
        {
            public CellListNews()
            {

                Label labelText = new Label
                {
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
                    Style = StyleApp.NewsMsg,
                };
                labelText.SetBinding(Label.TextProperty, "Msg");

                Label labelDate = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.Start,
                    Style = StyleApp.NewsDate,
                };
                labelDate.SetBinding(Label.TextProperty, "Date");

                StackLayout stackLayout = new StackLayout
                {
                    Children =
                    {

                        new StackLayout {
							Padding = 10,
                            Children = {
                                labelDate,
                                labelText
                            }
                        },
                        new BoxView{
                            Color = Color.Gray,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = .75,
                        },
                    }
                };
                View = stackLayout;
            }
        }
    }
}
