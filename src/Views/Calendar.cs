/*
 * Builds a page showing a grouped list bound to the Obsv collection of a CalendarVM. Each group
 * has a header row showing its Key, and each item gets a cell with several text fields and a bound
 * background color. The page creates its view model and stores it in the static _viewModel, which
 * the nested item cell reads when its context menu removes an entry, so cells act on the most
 * recently constructed Calendar page. On Windows Phone a large title label is added above the
 * list.
 */
using ALTELIN.DataBase;
using ALTELIN.Util;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class Calendar : ContentPage
    {
        /// <summary>
        /// Static so the nested CellCalendar, which holds no reference to its page, can reach it;
        /// every new Calendar overwrites it.
        /// </summary>
        public static ViewModels.CalendarVM _viewModel;
        public Calendar()
        {
            // Set before BuildView so the IsBusy and Obsv bindings created there resolve against
            // this view model.
            _viewModel = new ViewModels.CalendarVM();
            BindingContext = _viewModel;
            BuildView();
        }

        void BuildView()
        {
            Title = "Calendar";
            BackgroundColor = StyleApp.COLOR_BACKGROUND;

            NavigationPage.SetHasNavigationBar(this, true);
            // The page's busy indicator follows the view model's IsBusy property.
            this.SetBinding(Page.IsBusyProperty, "IsBusy");


            StackLayout content = new StackLayout();
			// Only Windows Phone gets an in-page title label; on other platforms the Title set
			// above is what labels the page.
			if (Device.OS == TargetPlatform.WinPhone)
			{
				var labelTitle = new Label()
				{
					Text = "Calendar",
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 60,
				};
				var stackLabelTitle = new StackLayout()
				{
					Padding = new Thickness(25, 10, 25, 10),
					Children = { labelTitle, },
				};
				content.Children.Add(stackLabelTitle);
			}
          
            // With grouping on, each element of Obsv is a group whose Key fills the header
            // template. HasUnevenRows lets each cell take the height its six labels need.
            ListView calendarList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                ItemTemplate = new DataTemplate(typeof(CellCalendar)),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding("Key"),
                GroupHeaderTemplate = new DataTemplate(typeof(HeaderCellCalendar)),
            };
            calendarList.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, "Obsv");

            content.Children.Add(calendarList);

            Content = content;
        }

		

        public class CellCalendar : ViewCell
        {
            public CellCalendar()
            {
                var labelSef = new Label
                {
                    Style = StyleApp.SefName
                };
                labelSef.SetBinding(Label.TextProperty, "SEF_NAME");

                var labelSes = new Label
                {
                    Style = StyleApp.SesName
                };
                labelSes.SetBinding(Label.TextProperty, "SES_NAME");

                var labelPrs = new Label
                {
                    Style = StyleApp.PrsName
                };
                labelPrs.SetBinding(Label.TextProperty, "PRS_NAME");

                var labelPrsDate = new Label
                {
                    Style = StyleApp.PrsDate
                };
                labelPrsDate.SetBinding(Label.TextProperty, "DATE_PRS");

                var labelListMod = new Label
                {
                    Style = StyleApp.ListMod
                };
                labelListMod.SetBinding(Label.TextProperty, "ListMod");

                var labelRoom = new Label
                {
                    Style = StyleApp.maxMinDate
                };
                labelRoom.SetBinding(Label.TextProperty, "CRO_NAME");

                var layoutContent = new StackLayout
                {
                    Padding = 15,
                    Children = { labelSef, labelSes, labelPrs, labelRoom, labelPrsDate, labelListMod }
                };

                // Each item supplies its own ColorCell, so rows can be tinted individually.
                layoutContent.SetBinding(VisualElement.BackgroundColorProperty, "ColorCell");

                View = layoutContent;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                // When the context is cleared no menu is built.
                if (BindingContext == null)
                    return;

                // Clearing first keeps repeated context changes from stacking duplicate delete
                // items.
                this.ContextActions.Clear();
				ViewModels.ProgramVM viewModel = BindingContext as ViewModels.ProgramVM;
   
                MenuItem itemDelete = new MenuItem()
                {
                    Text = "Remove to my congress",
                    IsDestructive = true
                };
                itemDelete.Clicked += (sender, e) =>
                {
                    // The tap first updates UCC's calendar flag for the item's PRS_ID and then
                    // asks the shared page view model to remove the item. The viewModel used is
                    // the one captured from the binding context when the menu was built.
                    UCC.INSTANCE.SetIsInCalednar(viewModel.PRS_ID);
                    _viewModel.DeletePresentationInCal(viewModel);
                };
				this.ContextActions.Add(itemDelete);

            }
        }

        public class HeaderCellCalendar : ViewCell
        {
            public HeaderCellCalendar()
            {
                var labelDateHeader = new Label()
                {
                    TextColor = Color.Black
                };
                labelDateHeader.SetBinding(Label.TextProperty, "Key");

                var layoutDateHeader = new StackLayout()
                {
                    BackgroundColor = ALTELIN.Util.StyleApp.COLOR_HEADER,
                    Padding = 3,
                    Children = { labelDateHeader }
                };

                View = layoutDateHeader;
            }
        }

    }
}
