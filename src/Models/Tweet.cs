/*
 * Holds a tweet's numeric status id, author screen name and text.
 */
namespace ALTELIN.Models
{
    public class Tweet
    {
        public ulong StatusID { get; set; }
        public string ScreenName { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Returns the three fields on separate lines, then the type name.
        /// </summary>
        public override string ToString()
        {
            return StatusID + "\n" + ScreenName + "\n" + Text + "\n" +
                base.ToString();
        }
    }
}
