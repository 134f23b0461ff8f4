/*
 * Shows a static page with two buttons that open the congress's social network pages outside the
 * app through Device.OpenUri; on Windows Phone a large title label sits above them.
 */
using System;
using Xamarin.Forms;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class SocialMedia : ContentPage
	{
		public SocialMedia ()
		{
			BuildView ();
		}

		void BuildView(){
			Title = "Social media";
			BackgroundColor = StyleApp.COLOR_BACKGROUND;
			NavigationPage.SetHasNavigationBar (this, true);

			// The 50-unit spacing separates the title and the two buttons vertically inside the
			// padded, full-height stack.
			StackLayout stackGeneral = new StackLayout () {
				Spacing = 50,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness (15,25,15,25),
			};

			StackLayout stackLayout;
			if (Device.OS == TargetPlatform.WinPhone) {
				var title = new Label () {
					Text = "Social media",
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};

				stackLayout = new StackLayout () {
					Children = {
						title
					},
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness(25,10,25,10)
				};

				stackGeneral.Children.Add (
					stackLayout
				);
			}

			var btnFacebook = new Button {
				VerticalOptions = LayoutOptions.Center,
				Text = "Follow us on Facebook",
				Style = StyleApp.SocielNetworkButton
			};

			// Each tap builds a new Uri and hands it to the platform, which opens it outside the
			// app.
			btnFacebook.Clicked += (object sender, EventArgs e) => {
				Device.OpenUri(new Uri("https://www.facebook.com/ExampleCongress-000000000000000/"));
			};

			var btnTwitter = new Button {
				VerticalOptions = LayoutOptions.Center,
				Text = "Follow us on Twitter",
				Style = StyleApp.SocielNetworkButton
			};

			btnTwitter.Clicked += (object sender, EventArgs e) => {
				Device.OpenUri(new Uri("https://twitter.com/examplecongress"));
			};

			stackGeneral.Children.Add (btnFacebook);
			stackGeneral.Children.Add (btnTwitter);

			Content = stackGeneral;

		}
	}
}
