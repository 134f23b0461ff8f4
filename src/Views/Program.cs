/*
 * Builds a filter page with date, room and speaker pickers, each filled from a view-model
 * collection and bound two-way to a selected index. The button reads the three selections, turns
 * index 0 into an empty string and any other index into the chosen item, then pushes a
 * ProgramPresentation page with those three filters.
 */
using ALTELIN.Util;
using ALTELIN.ViewModels;
using System;
using Xamarin.Forms;

namespace ALTELIN.Views
{
	public class Program : ContentPage
	{
		/// <summary>
		/// Binding context for the pickers' item lists and selected indices.
		/// </summary>
		private readonly ProgramGenVM _viewModel = new ProgramGenVM ();

		public Program ()
		{
			BindingContext = _viewModel;

			BuildView ();
		}	

		void BuildView ()
		{
			this.Title = "Program";
			this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
			this.SetBinding (ContentPage.IsBusyProperty, "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);

			StackLayout stackPage = new StackLayout();

			if (Device.OS == TargetPlatform.WinPhone)
			{
				Label labelTitle = new Label ()
					{
						Text = "Program",
						TextColor = StyleApp.COLOR_TITLE_WP,
						FontSize = 60
					};

				StackLayout stackTitle = new StackLayout ()
					{
						Padding = new Thickness (25, 10, 25, 10),
						Children = 
						{ 
							labelTitle
						}
					};

				stackPage.Children.Add (stackTitle);
			}

			Label labelDateLibelle = new Label(){TextColor = Color.Black, Text="Select a date: "};
			BindablePicker pickerDate = new BindablePicker();
            // Items come from ObsvDate.
            pickerDate.SetBinding(BindablePicker.ItemsSourceProperty, "ObsvDate");
            // TwoWay keeps DateIndex in step with the picker, so the view model can both set and
            // read the choice.
            pickerDate.SetBinding(Picker.SelectedIndexProperty, "DateIndex", BindingMode.TwoWay);
			Label labelRoomLibelle = new Label(){TextColor = Color.Black, Text="Select a room: "};
			BindablePicker pickerRoom = new BindablePicker();
            pickerRoom.SetBinding(BindablePicker.ItemsSourceProperty, "ObsvRoom");
            // Same two-way pattern as the date picker, with ObsvRoom and RoomIndex.
            pickerRoom.SetBinding(Picker.SelectedIndexProperty, "RoomIndex", BindingMode.TwoWay);

			Label labelSpeakerLibelle = new Label(){TextColor = Color.Black, Text="Select a speaker: "};
            BindablePicker pickerSpeaker = new BindablePicker();
            pickerSpeaker.SetBinding(BindablePicker.ItemsSourceProperty, "ObsvSpeaker");
			// Same two-way pattern, with ObsvSpeaker and SpeakerIndex.
			pickerSpeaker.SetBinding(Picker.SelectedIndexProperty, "SpeakerIndex", BindingMode.TwoWay);

			Button buttonSearchProgram = new Button()
			{
				Style = StyleApp.TextInfoGenButton,
				BackgroundColor = StyleApp.COLOR_PAIR,
				Text = "Show me the program",
			};
			buttonSearchProgram.Clicked += (s, e) => 
			{
				// Index 0 counts as no filter and becomes an empty string. For example, index 2
				// passes the picker's third item. An item that isn't a string becomes null through
				// the cast.
				String date = pickerDate.SelectedIndex == 0 ? String.Empty : pickerDate.SelectedItem as String; 
				String room = pickerRoom.SelectedIndex == 0 ? String.Empty : pickerRoom.SelectedItem as String; 
				String speaker =  pickerSpeaker.SelectedIndex == 0 ? String.Empty : pickerSpeaker.SelectedItem as String; 
				// The push is not awaited, so the handler returns at once and repeated taps can
				// push several pages.
				Navigation.PushAsync(new ProgramPresentation(date, room, speaker));
			};

			StackLayout stackProgramFilter = new StackLayout()
			{
				Padding = 15,
				Children =
				{
					buttonSearchProgram
				}
			};

			StackLayout stackDate = new StackLayout()
			{
				Spacing = 5,
				Padding = new Thickness(15,15,15,5),
				Children =
				{
					labelDateLibelle,
					pickerDate
				}
			};
			stackPage.Children.Add (stackDate);

			StackLayout stackRoom = new StackLayout()
			{
				Spacing = 5,
				Padding = new Thickness(15,5,15,5),
				Children =
				{
					labelRoomLibelle,
					pickerRoom
				}
			};
			stackPage.Children.Add (stackRoom);

			StackLayout stackSpeakers= new StackLayout()
			{
				Spacing = 5,
				Padding = new Thickness(15,5,15,15),
				Children =
				{
					labelSpeakerLibelle,
					pickerSpeaker
				}
			};
			stackPage.Children.Add (stackSpeakers);
			// The search button is added after all three pickers, so it sits at the bottom.
			stackPage.Children.Add (stackProgramFilter);

			Content = stackPage;
		}
	}
}
