/*
 * Renders a fixed, scrollable description of the congress social program. Each of the two event
 * blocks is a single Label whose FormattedString mixes bold event titles with plain detail lines.
 * A 2-unit black rule follows each block, and both blocks sit in a vertically padded stack. On
 * Windows Phone a large title label is inserted first. All text is hard-coded, so changing the
 * program means editing the spans here.
 */
using System;
using Xamarin.Forms;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class SocialProgram : ContentPage
	{
		public SocialProgram ()
		{
			BuildView ();
		}
		void BuildView(){
			Title = "Social program";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			NavigationPage.SetHasNavigationBar (this, true);

			// There is no horizontal padding here; each block adds its own 20-unit side padding so
			// its text and rule share the same width.
			StackLayout stackGeneral = new StackLayout () {
				Padding = new Thickness (0,25,0,25),
				Children = {

				}
			};

			StackLayout stackLayout;
			if (Device.OS == TargetPlatform.WinPhone) {
				var title = new Label () {
					Text = "Social program",
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};

				stackLayout = new StackLayout () {
					Children = {
						title
					},
					Padding = new Thickness(25,10,25,10)
				};

				stackGeneral.Children.Add (
					stackLayout
				);
			}

			// Line breaks are embedded in the span texts themselves; a trailing double newline
			// leaves a blank line before the next span.
			var descriptionSocialPrograma = new Label {
				TextColor = Color.Black,
				FormattedText = new FormattedString () {
					Spans=  {
						new Span(){
							Text ="Here is the social program organized around the 36th Example Medical Congress.\n\n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="Social event: Cocktail - opening of the scientific exhibiton \n\n",
							FontAttributes = FontAttributes.Bold
						},
						new Span(){
							Text ="Tuesday, March 15 \n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="From 18:00 to 19:00  \n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="Exhibition Halls \n\n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="Included in the registration fee \n",
							FontAttributes = FontAttributes.None
						}
					}
				}
			};

			var stackOne = new StackLayout () {
				Padding = new Thickness(20,0,20,0),
				Children = {
					descriptionSocialPrograma,
					new BoxView(){
						HeightRequest = 2,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Color = Color.Black
					}
				}
			};

			// This block uses the same span pattern as the first: bold for headings, plain for the
			// date, time, place, description and price lines.
			var descriptionSocialProgramaTwo = new Label {
				TextColor = Color.Black,
				FormattedText = new FormattedString () {
					Spans=  {
						new Span(){
							// The leading newline adds space between the first block's rule and
							// this block's heading.
							Text ="\nTour et Taxis \n\n",
							FontAttributes = FontAttributes.Bold
						},
						new Span(){
							Text ="Thursday, March 17 \n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="From 19:00 to 22:00  \n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="Brussels  \n\n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="Join us at our Symposium Social Event in “Tour et Taxis”, in a unique and vast industrial building and located in the heart of Brussels. Don’t miss this great opportunity to meet and mix with colleagues old and new in this amazing location while enjoying a superb buffet. Tickets are available at the ‘‘Information Desk’’: Additional fee 80€ per person \n\n",
							FontAttributes = FontAttributes.None
						},
						new Span(){
							Text ="- Tour et Taxis\n\n",
							FontAttributes = FontAttributes.Bold
						},
						new Span(){
							Text ="Participant  80 EUR\n",
							FontAttributes = FontAttributes.None
						}
					}
				}
			};

			var stackTwo = new StackLayout () {
				Padding = new Thickness(20,0,20,0),
				Children = {
					descriptionSocialProgramaTwo,
					new BoxView(){
						HeightRequest = 2,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Color = Color.Black
					}
				}
			};

			stackGeneral.Children.Add (stackOne);
			stackGeneral.Children.Add (stackTwo);

			// The stack is wrapped in a ScrollView because the combined text can be taller than
			// the screen.
			ScrollView scrollContent = new ScrollView {
				Content = stackGeneral
			};

			Content = scrollContent;


		}
	}
}
