/*
 * Builds a page where the user picks a date and a room from two pickers, then opens an
 * EvalutationSession page for those choices. An EvaluationVM is created with the page and set as
 * its binding context, so the pickers' item lists, their selected indexes and the page's busy flag
 * are bound to it by property name. Index 0 in either picker is passed on as an empty string
 * rather than as that item's text.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class Evaluation : ContentPage
    {
        private readonly EvaluationVM _viewModel = new EvaluationVM();
        
        public Evaluation()
        {
            // Child views added in BuildView inherit this context, so the string paths in their
            // bindings name properties of the view model.
            BindingContext = _viewModel;
            BuildView();
        }
        
        private void BuildView()
        {
            Title = "Evaluation";
            this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
            this.SetBinding(ContentPage.IsBusyProperty, "IsBusy");
            NavigationPage.SetHasNavigationBar(this, true);

            StackLayout page = new StackLayout();
            // The large in-page heading is added only on Windows Phone; on other platforms only
            // Title is set.
            if (Device.OS == TargetPlatform.WinPhone) 
            {
                Label title = new Label()
                {
                    Text = "Evaluation",
                    TextColor = StyleApp.COLOR_TITLE_WP,
                    FontSize = 60
                };
                
                page.Children.Add(new StackLayout()
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children ={ title}
                });
            }

            Label date = new Label()
            {
                TextColor = Color.Black,
                Text = "Select a date: "
            };
            BindablePicker pickerDate = new BindablePicker();
            pickerDate.SetBinding(BindablePicker.ItemsSourceProperty, "ObsvDate");
            // TwoWay keeps DateIndex on the view model in step with the user's choice and lets the
            // view model set the selection.
            pickerDate.SetBinding(Picker.SelectedIndexProperty, "DateIndex", BindingMode.TwoWay);
            
            Label room = new Label()
            {
                TextColor = Color.Black,
                Text = "Select a room: "
            };
            BindablePicker pickerRoom = new BindablePicker();
            pickerRoom.SetBinding(BindablePicker.ItemsSourceProperty, "ObsvRoom");
            pickerRoom.SetBinding(Picker.SelectedIndexProperty, "RoomIndex", BindingMode.TwoWay);
            
            Button get = new Button()
            {
                Style = StyleApp.TextInfoGenButton,
                BackgroundColor = StyleApp.COLOR_PAIR,
                Text = "Show me the sessions"
            };

            get.Clicked += (sender, e) =>
            {
                // Index 0 becomes an empty string; for example, index 2 passes the text of that
                // item instead. A non-string item yields null here.
                string dateSelected = pickerDate.SelectedIndex == 0 ?
                    string.Empty : (pickerDate.SelectedItem as string);
                string roomSelected = pickerRoom.SelectedIndex == 0 ?
                    string.Empty : (pickerRoom.SelectedItem as string);
                // PushAsync is not awaited, so the handler returns before navigation finishes.
                Navigation.PushAsync(new EvalutationSession(dateSelected,roomSelected));
            };

            StackLayout dateLabel = new StackLayout()
                {
                    Padding = new Thickness(15,15,15,5),
                    Spacing = 5,
                    Children = {date,pickerDate}
                };

            StackLayout roomLabel = new StackLayout()
            {
                Padding = new Thickness(15, 5, 15, 5),
                Spacing = 5,
                Children = { room, pickerRoom }
            };

            StackLayout getCont = new StackLayout()
            {
                Padding = 15,
                Children = { get }
            };

            // The order of these adds sets the vertical order: the heading if present, then date,
            // room and the button.
            page.Children.Add(dateLabel);
            page.Children.Add(roomLabel);
            page.Children.Add(getCont);
            this.Content = page;
        }
    }
}
