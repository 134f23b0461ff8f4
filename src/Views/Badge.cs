/*
 * A Frame whose corner radius is half its equal width and height, so it draws as a circle, holding
 * a centred white Label whose text follows the bindable Text property.
 */
using Xamarin.Forms;

namespace ALTELIN.Views
{
    /// <summary>
    /// Round marker with a short text, such as the number of unread messages.
    /// </summary>
    public class Badge : Frame
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Badge), string.Empty);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Badge(double size, double fontSize)
        {
            HeightRequest = size;
            WidthRequest = size;
            CornerRadius = (float)(size / 2);
            Padding = 0;
            HasShadow = false;

            var label = new Label
            {
                FontSize = fontSize,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // With the badge itself as the binding source, setting Text later updates the label
            // without any BindingContext.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Content = label;
        }
    }
}
