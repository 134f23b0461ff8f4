/*
 * Holds the app's colours and the Label, Button and Entry styles built from them; each is created
 * once, when the class is first used, and then shared by every page that binds to it. Most label
 * styles come from Text, which sets size, colour and font attributes. The two button styles come
 * from Button, which sets size, text colour and background. Static fields are initialised in the
 * order they are written, so a colour or style must be declared above any field that uses it.
 */
using Xamarin.Forms;

namespace ALTELIN.Util
{
    /// <summary>
    /// Colours and styles shared by every page.
    /// </summary>
    public static class StyleApp
    {
        public static readonly Color COLOR_BACKGROUND = Color.White;
        /// <summary>
        /// COLOR_PAIR and COLOR_IMPAIR alternate as row backgrounds: the list view models give the
        /// first row COLOR_PAIR and flip for each following row.
        /// </summary>
        public static readonly Color COLOR_PAIR = Color.FromHex("#E8E7F0");
        public static readonly Color COLOR_IMPAIR = Color.White;
        public static readonly Color COLOR_HEADER = Color.FromHex("#B9B5D6");
        public static readonly Color COLOR_TITLE_WP = Color.FromHex("#2C255D");

        /// <summary>
        /// Text colour of the bold titles and of the session and presentation names; it is private,
        /// so pages reach it only through these styles.
        /// </summary>
        static readonly Color COLOR_TEXT = Color.FromHex("#141B4D");

        /// <summary>
        /// The attributes default to FontAttributes.None, so a call with two arguments, such as
        /// Stand, gives a plain label.
        /// </summary>
        static Style Text(double size, Color color, FontAttributes attributes = FontAttributes.None)
        {
            return new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = size },
                    new Setter { Property = Label.TextColorProperty, Value = color },
                    new Setter { Property = Label.FontAttributesProperty, Value = attributes }
                }
            };
        }

        /// <summary>
        /// Inside this class the name Button means this method in expressions, so the setters spell
        /// out Xamarin.Forms.Button; typeof(Button) still names the control type.
        /// </summary>
        static Style Button(double size, Color color, Color background)
        {
            return new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = size },
                    new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = color },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = background }
                }
            };
        }

        public static readonly Style TitleSponsor = Text(16, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style Stand = Text(13, Color.Gray);
        public static readonly Style SefName = Text(13, Color.Gray, FontAttributes.Italic);
        public static readonly Style SesName = Text(16, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style PrsName = Text(15, COLOR_TEXT);
        public static readonly Style PrsDate = Text(13, Color.Gray);
        public static readonly Style ListMod = Text(13, Color.Gray, FontAttributes.Italic);
        public static readonly Style maxMinDate = Text(13, Color.Gray);
        public static readonly Style CalendarCell = Text(13, Color.Red, FontAttributes.Bold);
        public static readonly Style TitleProfile = Text(18, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style TitleInfoGen = Text(16, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style TextInfoGen = Text(14, Color.Black);
        public static readonly Style TextInfoGenButton = Button(14, Color.Black, COLOR_PAIR);
        public static readonly Style SpeakerFNAndLn = Text(16, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style SpeakerCountry = Text(13, Color.Gray);
        public static readonly Style SocielNetworkButton = Button(18, Color.White, COLOR_TITLE_WP);
        public static readonly Style InfoDetailsMeduim = Text(14, Color.Gray);
        public static readonly Style InfoDetailsMicro = Text(12, Color.Gray);
        public static readonly Style TitleSatellite = Text(16, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style NewsMsg = Text(15, Color.Black);
        public static readonly Style NewsDate = Text(12, Color.Gray, FontAttributes.Italic);
        public static readonly Style ProfileInfo = Text(15, Color.Black);
        public static readonly Style Erreur = Text(14, Color.Red, FontAttributes.Bold);
        public static readonly Style ProfileTitleLnFn = Text(22, COLOR_TEXT, FontAttributes.Bold);
        public static readonly Style ProfileOrga = Text(16, Color.Gray);
        public static readonly Style ProfileBarcode = Text(18, Color.Black, FontAttributes.Bold);

        /// <summary>
        /// The numeric keyboard matches ProfileVM.LoadProfile, which accepts only codes that parse
        /// as an int.
        /// </summary>
        public static readonly Style ProfileEntry = new Style(typeof(Entry))
        {
            Setters =
            {
                new Setter { Property = Entry.TextColorProperty, Value = Color.Black },
                new Setter { Property = Entry.KeyboardProperty, Value = Keyboard.Numeric }
            }
        };

        /// <summary>
        /// BasedOn takes SocielNetworkButton's size and colours and adds the text; this works only
        /// because SocielNetworkButton is initialised above, otherwise BasedOn would be null.
        /// </summary>
        public static readonly Style ProfileButton = new Style(typeof(Button))
        {
            BasedOn = SocielNetworkButton,
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Button.TextProperty, Value = "Show my badge" }
            }
        };
    }
}
