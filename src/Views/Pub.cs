/*
 * Shows a full-screen splash image for a given number of seconds and then pops itself. The static
 * IsShow flag marks whether it is on screen.
 */
using System;
using Xamarin.Forms;
using ALTELIN.Util;

namespace ALTELIN.Views
{
	public class Pub : ContentPage
	{
		/// <summary>
		/// Shared by all instances: set when one is built, cleared when its timer fires.
		/// </summary>
		public static bool IsShow;

		public Pub(int time)
		{
			IsShow = true;
			NavigationPage.SetHasNavigationBar(this, false);
			BuildView ();
			CreateAndStartTimer (time);
		}

		void CreateAndStartTimer(int time)
		{
			// Fires once, after `time` seconds, because the callback returns false.
			Device.StartTimer(new TimeSpan (0, 0, time), 
				() =>
				{
					Navigation.PopAsync ();
					IsShow = false;
					return false;
				});
		}
		
		void BuildView()
		{
			this.BackgroundColor = Color.White;
			NavigationPage.SetHasNavigationBar (this, false);

            string Image = string.Empty;
            // Uses SplashB only when the current local time is strictly later than the fixed
            // moment, and SplashA otherwise.
            if (DateTime.Compare(DateTime.Now, new DateTime(2016, 05, 22, 12, 30, 00)) > 0 ) 
                Image = "SplashB.png";
            else
                Image = "SplashA.png";

            Content = new Xamarin.Forms.Image { Source =Image};
		}
	}
}
