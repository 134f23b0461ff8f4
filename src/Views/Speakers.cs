/*
 * Builds a page whose content is a full-size background image with a stack laid over it; on
 * Windows Phone the stack holds a large title label, and otherwise it is empty.
 */
using Xamarin.Forms;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class Speakers : ContentPage
	{
		public Speakers ()
		{
			BuildView ();
		}

		void BuildView(){
			Title = "Speakers";
			// The IsBusy binding resolves against whatever BindingContext the page receives, since
			// none is set here.
			this.SetBinding (ContentPage.IsBusyProperty , "IsBusy");
			NavigationPage.SetHasNavigationBar (this, true);

			StackLayout baseView = new StackLayout {
				Children = {

				}
			};

			if (Device.OS == TargetPlatform.WinPhone) {
				var title = new Label () {
					Text = "Speakers",
					TextColor = StyleApp.COLOR_TITLE_WP,
					FontSize = 60
				};

				var titleLayout = new StackLayout () {
					Children = {
						title
					},
					Padding = new Thickness(25,10,25,10)
				};

				baseView.Children.Add (
					titleLayout
				);
			}

			// Both children are placed at 0,0 with the parent's full width and height. The stack
			// is added second, so it draws over the image. AspectFill crops the image rather than
			// distorting it.
			RelativeLayout relativeLayout = new RelativeLayout ();
			//IMG Background
			relativeLayout.Children.Add (new Image {
				Source = "bg.png",
				Aspect = Aspect.AspectFill
			}, 
				Constraint.Constant( 0 ), 
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) => {return parent.Width; }),
				Constraint.RelativeToParent((parent) => {return parent.Height; })
			);
			relativeLayout.Children.Add (baseView,
				Constraint.Constant( 0 ), 
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) => {return parent.Width; }),
				Constraint.RelativeToParent((parent) => {return parent.Height; })
			);

			Content = relativeLayout;
		}
	}
}
