/*
 * Builds a Xamarin.Forms page for one speaker, with a "Sessions" header bar and list followed by a
 * "Presentations" header bar and list, stacked in a single vertical layout. The constructor
 * creates a FacultySpeakerVM from the date, room and name and sets it as the BindingContext before
 * BuildView runs, so every string binding path below resolves against that view model. Tapping a
 * session pushes a ProgramLvl2 page for that session. The two nested ViewCell classes are the row
 * templates, and each row binds to properties of its own item.
 */
using System;
using Xamarin.Forms;
using ALTELIN.ViewModels;
using ALTELIN.Util;
using ALTELIN.Models;

namespace ALTELIN.Views
{
    public class FacultySpeaker : ContentPage
    {
        readonly FacultySpeakerVM _viewModel;
        /// <summary>
        /// Used twice, as the navigation title and, on Windows Phone only, as the large name label.
        /// </summary>
        string _lnAndfnSpeaker;
        string date, room;
        public FacultySpeaker(string date, string room, string lnAndfnSpeaker)
        {
            this.date = date;
            this.room = room;
            this._lnAndfnSpeaker = lnAndfnSpeaker; 
            _viewModel = new FacultySpeakerVM(date, room, lnAndfnSpeaker);
            BindingContext = _viewModel;
            BuildView();
        }

        void BuildView()
        {
            Title = _lnAndfnSpeaker;
            BackgroundColor = StyleApp.COLOR_BACKGROUND;
            // Binds the page's IsBusy to the view model's IsBusy property, so the platform busy
            // indicator follows the view model while it is loading.
            this.SetBinding(ContentPage.IsBusyProperty, "IsBusy");

            NavigationPage.SetHasNavigationBar(this, true);

            var stackScroll = new StackLayout();
            stackScroll.Spacing = 0;
            // The large name label is added only on Windows Phone. On other platforms the
            // speaker's name shows only through the Title set above.
            if (Device.OS == TargetPlatform.WinPhone)
            {

                Label lblCompleNameSpeaker = new Label            
                {
                    Text = _lnAndfnSpeaker,
                    TextColor = StyleApp.COLOR_TITLE_WP,
                    FontSize = 60

                };
                
                StackLayout stackSpker = new StackLayout
                {
                    Padding = new Thickness(25, 10, 25, 10),
                    Children =
                {
                   lblCompleNameSpeaker
                }
                };
                stackScroll.Children.Add(stackSpker);

            }
            Label lblSessions = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                Text = "  Sessions",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
         
            // The outer stack supplies the colored bar across the full width, and the inner stack
            // adds 8 units of padding around the label on every side.
            StackLayout barSesions = new StackLayout
            {
                BackgroundColor = StyleApp.COLOR_HEADER,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = 
                {
                   new StackLayout
                    {
                        Padding = 8,
                        Children = 
                        {
                            lblSessions
                        }
                    }
                }
            };
            ListView listSession = new ListView
            {
                ItemTemplate = new DataTemplate(typeof(CellSession)),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true
            };
            // The list takes its rows from the view model's ObsvSession by binding path, so it
            // fills or refreshes whenever that property raises a change.
            listSession.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ObsvSession");
            listSession.ItemSelected += async(sender, e) =>
            {
                // Setting SelectedItem back to null after navigating raises ItemSelected again
                // with a null item. This guard ends that second call, so it does not navigate or
                // cast null.
                if (e.SelectedItem == null) return;

                // The selected item is cast to ProgramVM, so the items in ObsvSession must be of
                // that type. Only its PRS_FK_SESSION key is passed, and the first three arguments
                // are empty strings.
                await Navigation.PushAsync(new ProgramLvl2(string.Empty,string.Empty,string.Empty, (e.SelectedItem as ProgramVM).PRS_FK_SESSION));     

                ((ListView)sender).SelectedItem = null;
            };
             // The order of these Add calls sets the vertical order on screen: the optional name
             // label, then the sessions bar and list, then the presentations bar and list.
             stackScroll.Children.Add(barSesions);
             stackScroll.Children.Add(listSession);



             Label lblPresents= new Label
             {
                 VerticalOptions = LayoutOptions.FillAndExpand,
                 HorizontalOptions = LayoutOptions.FillAndExpand,
                 TextColor = Color.Black,
                 Text = "  Presentations",
                 FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
             };

             StackLayout barPresents = new StackLayout
             {
                 BackgroundColor = StyleApp.COLOR_HEADER,
                 VerticalOptions = LayoutOptions.FillAndExpand,
                 HorizontalOptions = LayoutOptions.FillAndExpand,
                 Children = 
                {
                   new StackLayout
                    {
                        Padding = 8,
                        Children = 
                        {
                            lblPresents
                        }
                    }
                }
             };
             // No ItemSelected handler is attached to this list, unlike the sessions list.
             ListView listPresentation = new ListView
             {
                 ItemTemplate = new DataTemplate(typeof(CellPresentation)),
                 SeparatorVisibility = SeparatorVisibility.None,
                 BackgroundColor = Color.Transparent,
                 HasUnevenRows = true
             };
             listPresentation.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ObsvPresentation");
             
             stackScroll.Children.Add(barPresents);
             stackScroll.Children.Add(listPresentation);
             Content = stackScroll;
           
           
        }

        /// <summary>
        /// Row template for a session item. The labels are created as name, date, room, but they
        /// are stacked as name, room, date.
        /// </summary>
        public class CellSession : ViewCell
        {
            public CellSession()
            {
                var name = new Label { Style = StyleApp.SesName };
                name.SetBinding(Label.TextProperty, "SES_NAME");
                 
                var lblDate = new Label{ Style  = StyleApp.maxMinDate };
                lblDate.SetBinding(Label.TextProperty, "DateMinMaxWithDay");

                var lblRoom = new Label { Style = StyleApp.maxMinDate };

                lblRoom.SetBinding(Label.TextProperty, "CRO_NAME");

                var stackCell = new StackLayout
                {
                    Padding = 15 ,
                    Children = 
                    {
                      name,
                      lblRoom,
                      lblDate
                    }
                
                };
                // Each row's background comes from its item's ColorCell property, so rows can be
                // colored one by one.
                stackCell.SetBinding(VisualElement.BackgroundColorProperty, "ColorCell");
                View = stackCell;
            }
        }

        /// <summary>
        /// Same layout as CellSession, but the title comes from PRS_NAME and the date from DATE_PRS
        /// instead of the session fields.
        /// </summary>
        public class CellPresentation : ViewCell
        {
            public CellPresentation()
            {
                var name = new Label { Style = StyleApp.SesName };
                name.SetBinding(Label.TextProperty, "PRS_NAME");
                 
                var lblDate = new Label { Style = StyleApp.maxMinDate };
                lblDate.SetBinding(Label.TextProperty, "DATE_PRS");

                var lblRoom = new Label { Style = StyleApp.maxMinDate };
                lblRoom.SetBinding(Label.TextProperty, "CRO_NAME");
                var stackCell = new StackLayout
                {
                    Padding = 15 ,
                    Children = 
                    {
                      name,
                      lblRoom,
                      lblDate
                    }
                
                };
                stackCell.SetBinding(VisualElement.BackgroundColorProperty, "ColorCell");
                View = stackCell;
            }
        }

    }
}
