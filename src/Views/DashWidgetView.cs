/*
 * Draws one dashboard tile from a DashSquare: an icon, a caption along the bottom and, when the
 * square asks for one, a badge bound to NbNews on the shared main-page view model. Tapping
 * anywhere on the tile raises Tapped with the square's NavigateType, leaving navigation to whoever
 * subscribes. Positions and sizes are fractions of the tile's size inside a RelativeLayout, so the
 * tile scales with the space it is given.
 */
using System;
using ALTELIN.Models;
using ALTELIN.Util;
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class DashWidgetView : ContentView
    {

        public event EventHandler<WidgetTappedEventArgs> Tapped;

        public DashWidgetView(DashSquare square)
        {
            // The badge's NbNews binding resolves against this static view model.
            BindingContext = MainPage.MainPageVM;

            RelativeLayout layout = new RelativeLayout();
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) =>
            {
                // With no subscribers the null-conditional call makes a tap do nothing.
                Tapped?.Invoke(this, new WidgetTappedEventArgs(square.NavigateType));
            };
            layout.GestureRecognizers.Add(tgr);
            // InputTransparent on the icon and caption lets taps fall through to the layout's
            // gesture recognizer.
            Image iconImage = new Image
            {
                Source = new FileImageSource { File = square.IconImage }, InputTransparent = true
            };
            // Squares whose text contains MASIMO, in any letter case, get a larger icon placed
            // higher. For a 200 by 200 tile it is 160 wide and 100 high at y 26, against 70 by 70
            // at y 44 otherwise.
            if (square.Text.ToUpper().Contains("MASIMO"))
            {
                layout.Children.Add(
                    iconImage,
                    Constraint.RelativeToParent(parent => parent.Width / 2 - iconImage.Width / 2),
                    Constraint.RelativeToParent(parent => parent.Height * .13),
                    Constraint.RelativeToParent(parent => parent.Width * .8),
                    Constraint.RelativeToParent(parent => parent.Height * .5));
            }
            else
            {
                layout.Children.Add(
                    iconImage,
                    Constraint.RelativeToParent(parent => parent.Width / 2 - iconImage.Width / 2),
                    Constraint.RelativeToParent(parent => parent.Height * .22),
                    Constraint.RelativeToParent(parent => parent.Width * .35),
                    Constraint.RelativeToParent(parent => parent.Width * .35));
            }

            // The x constraints read iconImage.Width, which changes once the image is measured, so
            // each size change lays out the tile again to recenter the icon.
            iconImage.SizeChanged += (sender, e) =>
            {
                layout.ForceLayout();
            };
            Label text = new Label() { Text = square.Text, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#141B4D"), InputTransparent = true };

            // The caption starts 25 units above the tile's bottom edge and spans the full width.
            layout.Children.Add(
                        text,
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(parent => parent.Height - 25),
                        Constraint.RelativeToParent(parent => parent.Width),
                        Constraint.RelativeToParent(parent => parent.Height));
            if (square.HasBadge)
            {
                var newsInNotifications = new Badge(20, 15)
                {
                    BackgroundColor = Color.Red
                };
                newsInNotifications.SetBinding(Badge.TextProperty, "NbNews");
                layout.Children.Add(
                    newsInNotifications,
                    Constraint.RelativeToParent(parent => parent.Width * 0.63),
                    Constraint.RelativeToParent(parent => parent.Height * 0.20),
                    Constraint.Constant(22),
                    Constraint.Constant(22));
            }

            Content = layout;
        }
    }
}
