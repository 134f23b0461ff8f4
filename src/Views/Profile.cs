/*
 * Builds a page that shows either a confirmation-code form or the loaded profile with its QR code,
 * with every dynamic value bound to a ProfileVM. The button hands the typed code to the view
 * model, and the page reacts only through the bound flags and texts. Both sections are stacked
 * over each other in one RelativeLayout, so the IsShowEntryBarcode and IsShowProfile flags decide
 * which one is seen.
 */
using ALTELIN.ViewModels;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using ALTELIN.Models;

using ALTELIN.DataBase;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class Profile : ContentPage
	{
		/// <summary>
		/// Created with the page and used as its binding context, so every string binding path
		/// below names a property of this object.
		/// </summary>
		private readonly ProfileVM _viewModel = new ProfileVM ();

		public Profile ()
		{
			BindingContext = _viewModel;
			BuildView ();
		}

		void BuildView ()
		{
			this.Title = "Profile";
			this.BackgroundColor = StyleApp.COLOR_BACKGROUND;
			// The page's busy indicator follows the view model's IsBusy property.
			this.SetBinding (ContentPage.IsBusyProperty, "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);

			StackLayout stackScanInformation = new StackLayout ();
			// The whole entry section, including the optional title, is shown only while
			// IsShowEntryBarcode is true.
			stackScanInformation.SetBinding (ContentPage.IsVisibleProperty, "IsShowEntryBarcode");

			// On Windows Phone a large title label is added at the top of the entry section.
			if (Device.OS == TargetPlatform.WinPhone)
			{
				Label labelTitle = new Label ()
				{
					Text = "Profile",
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
				stackScanInformation.Children.Add (stackTitle);
			}
				
			Label labelEntree = new Label ()
			{ 
				Style = StyleApp.ProfileInfo,
				Text = "Please, fill in your confirmation code. The confirmation code has been sent by email after your registration. An internet connection is required."
			};

			// Barcode
			Entry entryBarcode = new Entry ()
			{
				Style = StyleApp.ProfileEntry
			};


			// Erreur
			Label labelErreur = new Label ()
			{
				Style = StyleApp.Erreur,
				Text = "Unknown confirmation code.",
				HorizontalTextAlignment = TextAlignment.Center
			};
			// The message text is fixed, and only its visibility comes from the view model through
			// ShowError.
			labelErreur.SetBinding (ContentPage.IsVisibleProperty, "ShowError");

			Button buttonScan = new Button ()
			{
				Style = StyleApp.ProfileButton
			};
			buttonScan.Clicked += (sender, e) =>
			{
				// The entry text is passed unchanged, so it can be null if the field was never
				// edited. Any outcome shows up only through the bound properties.
				_viewModel.LoadProfile (entryBarcode.Text);
			};
				
			// Children appear top to bottom: the padded instructions, the entry, the button, then
			// the error label.
			StackLayout stackScanButton = new StackLayout ()
			{
				Spacing = 15, 
				Padding = 15,
				Children = 
				{
					new StackLayout ()
					{ 
						Padding = new Thickness (0, 15, 0, 20),
						Children ={labelEntree} 
					},
					entryBarcode,
					buttonScan,
					labelErreur
				} 
			};

			stackScanInformation.Children.Add (stackScanButton);
			
			// Profile
			Label labelTitleLnFn = new Label ()
			{
				Style = StyleApp.ProfileTitleLnFn
			};
			labelTitleLnFn.SetBinding (Label.TextProperty, "ProfileTitleAndLnAndFn");

			Label labelOrga = new Label()
			{
				Style = StyleApp.ProfileOrga
			};
			labelOrga.SetBinding(Label.TextProperty, "ProfileOrga");
				
			Label labelBarcode = new Label ()
			{ 
				HorizontalTextAlignment= TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				Style = StyleApp.ProfileBarcode
			};
			// The same ProfileBarcode value feeds both this label and the QR image, so the text
			// under the code matches what the code encodes.
			labelBarcode.SetBinding (Label.TextProperty, "ProfileBarcode");
				
			ZXingBarcodeImageView barcode = new ZXingBarcodeImageView
			{
				BackgroundColor = Color.Transparent
			};
			barcode.SetBinding (ZXingBarcodeImageView.BarcodeValueProperty, "ProfileBarcode");
			barcode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
			// PureBarcode makes ZXing render only the code, without the content string, since the
			// label already shows it.
			barcode.BarcodeOptions.PureBarcode = true;
			// On iOS the image fills its slot without expanding. Elsewhere it also claims any
			// extra space.
			if (Device.OS == TargetPlatform.iOS)
			{
				barcode.HorizontalOptions = LayoutOptions.Fill;
				barcode.VerticalOptions = LayoutOptions.Fill;
			}
			else 
			{
				barcode.HorizontalOptions = LayoutOptions.FillAndExpand;
				barcode.VerticalOptions = LayoutOptions.FillAndExpand;
			}

			StackLayout stackProfileLabelAndQrCode = new StackLayout () 
			{
				Padding = 15
			};

			// The profile section gets its own Windows Phone title, in white and with more bottom
			// padding than the entry section's title.
			if (Device.OS == TargetPlatform.WinPhone)
			{
				Label labelTitleWp = new Label ()
				{
					Text = "Profile",
					TextColor = Color.White,
					FontSize = 60
				};

				StackLayout stackTitleWp = new StackLayout ()
				{
					Padding = new Thickness (25, 10, 25, 25),
					Children = 
					{ 
						labelTitleWp
					}
				};
				stackProfileLabelAndQrCode.Children.Add (stackTitleWp);
			}

			stackProfileLabelAndQrCode.Children.Add (labelTitleLnFn);
			stackProfileLabelAndQrCode.Children.Add (labelOrga);
				
			// The QR code comes first, and the label is wrapped in a StartAndExpand stack so it
			// sits at the top of the space left below.
			StackLayout stackProfile = new StackLayout () 
						{
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.FillAndExpand,
							Spacing = 5,
							Padding = 15,
							Children = 
							{ 
								barcode,
								new StackLayout ()
								{
									VerticalOptions = LayoutOptions.StartAndExpand,
									Children = { labelBarcode }
								}
							}
						};

			StackLayout stackScanProfile = new StackLayout ()
			{
				Children = 
				{ 
					stackProfileLabelAndQrCode,
					stackProfile
				}
			};


			stackScanProfile.SetBinding (ContentPage.IsVisibleProperty, "IsShowProfile");

			 // Both sections are placed at the origin and sized to the parent's full width and
			 // height, so they overlap. If both flags were true, the profile section, added later,
			 // would be drawn over the form.
			 Content = 
				new RelativeLayout ()
			{
				Children = 
				{
					{ 
						stackScanInformation,
						Constraint.Constant (0), 
						Constraint.Constant (0),
						Constraint.RelativeToParent ((parent) => { return parent.Width; }),
						Constraint.RelativeToParent ((parent) => { return parent.Height; })
					},
					{
						stackScanProfile,
						Constraint.Constant (0), 
						Constraint.Constant (0),
						Constraint.RelativeToParent ((parent) => { return parent.Width; }),
						Constraint.RelativeToParent ((parent) => { return parent.Height; })
					}
				}
			};
		}
	}
}
