/*
 * A five-star rating control that the bindable Rating property and taps on the stars both drive
 * through ShowRating. ShowRating switches each image between the on and off picture, then writes
 * the chosen value back into Rating. A change to Rating from a binding reaches ShowRating through
 * the property's changed callback. ShowRating then writes back the same value, which raises no
 * second change, so the loop stops. The five images are fields, so the layout built in
 * GenerateDisplay and the redraws in ShowRating act on the same instances.
 */
using Xamarin.Forms;

namespace ALTELIN.Views
{
    public class RatingStars : ContentView
    {
        /// <summary>
        /// Two-way by default, so a tap sends the new rating back to the bound source. The default
        /// of 0 matches the all-off display that GenerateDisplay sets up.
        /// </summary>
        public static BindableProperty RatingProperty = BindableProperty.Create<RatingStars, int>(ctrl => ctrl.Rating, 0, BindingMode.TwoWay, null,
            (bindable, oldValue, newValue) =>
            {
                var ctrl = (RatingStars)bindable;
                // Redraws the stars for any value set from outside. For example, setting 9 falls
                // into ShowRating's default case, which resets Rating to 0 and so runs this
                // callback once more with 0.
                ctrl.ShowRating(newValue);
            }
        );
    


        /// <summary>
        /// img1 is the leftmost star and img5 the rightmost, the same order in which they are added
        /// to the stack.
        /// </summary>
        Image img1 = new Image();
        Image img2 = new Image();
        Image img3 = new Image();
        Image img4 = new Image();
        Image img5 = new Image();

        public RatingStars()
        {
            GenerateDisplay();
        }

        /// <summary>
        /// A position from 1 to 5 lights that many stars from the left and stores it in Rating.
        /// Every other value, including 0 and negatives, turns all stars off and stores 0. For
        /// example, 3 lights img1 to img3, darkens img4 and img5, and sets Rating to 3.
        /// </summary>
        public void ShowRating(int position)
        {
            switch (position)
            {
                case 1:
                    img1.Source = "rating_star_on.png";
                    img2.Source = "rating_star_off.png";
                    img3.Source = "rating_star_off.png";
                    img4.Source = "rating_star_off.png";
                    img5.Source = "rating_star_off.png";
                    Rating = 1;
                    break;
                case 2:
                    img1.Source = "rating_star_on.png";
                    img2.Source = "rating_star_on.png";
                    img3.Source = "rating_star_off.png";
                    img4.Source = "rating_star_off.png";
                    img5.Source = "rating_star_off.png";
                    Rating = 2;
                    break;
                case 3:
                    img1.Source = "rating_star_on.png";
                    img2.Source = "rating_star_on.png";
                    img3.Source = "rating_star_on.png";
                    img4.Source = "rating_star_off.png";
                    img5.Source = "rating_star_off.png";
                    Rating = 3;
                    break;
                case 4:
                    img1.Source = "rating_star_on.png";
                    img2.Source = "rating_star_on.png";
                    img3.Source = "rating_star_on.png";
                    img4.Source = "rating_star_on.png";
                    img5.Source = "rating_star_off.png";
                    Rating = 4;
                    break;
                case 5:
                    img1.Source = "rating_star_on.png";
                    img2.Source = "rating_star_on.png";
                    img3.Source = "rating_star_on.png";
                    img4.Source = "rating_star_on.png";
                    img5.Source = "rating_star_on.png";
                    Rating = 5;
                    break;
                default:
                    img1.Source = "rating_star_off.png";
                    img2.Source = "rating_star_off.png";
                    img3.Source = "rating_star_off.png";
                    img4.Source = "rating_star_off.png";
                    img5.Source = "rating_star_off.png";
                    Rating = 0;
                    break;
            }
        }

        void GenerateDisplay()
        {
            // Tapping the nth star from the left gives a rating of n.
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (sender, e) => { ShowRating(1); };
            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (sender, e) => { ShowRating(2); };
            var tapGestureRecognizer3 = new TapGestureRecognizer();
            tapGestureRecognizer3.Tapped += (sender, e) => { ShowRating(3); };
            var tapGestureRecognizer4 = new TapGestureRecognizer();
            tapGestureRecognizer4.Tapped += (sender, e) => { ShowRating(4); };
            var tapGestureRecognizer5 = new TapGestureRecognizer();
            tapGestureRecognizer5.Tapped += (sender, e) => { ShowRating(5); };
            
            img1.GestureRecognizers.Add(tapGestureRecognizer1);
            img2.GestureRecognizers.Add(tapGestureRecognizer2);
            img3.GestureRecognizers.Add(tapGestureRecognizer3);
            img4.GestureRecognizers.Add(tapGestureRecognizer4);
            img5.GestureRecognizers.Add(tapGestureRecognizer5);

            // Starts with every star off. Rating is written as 0, which equals the default, so the
            // changed callback does not run.
            ShowRating(-1);


            // Zero padding and spacing place the stars edge to edge. Start keeps the row at its
            // natural width instead of stretching it.
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    img1,img2,img3,img4,img5
                }
            };
            this.Content = stack;
        }

        public int Rating
        {
            // Reads and writes go through RatingProperty, so bindings and the changed callback see
            // every change made through this property.
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }
    }
}
