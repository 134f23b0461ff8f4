/*
 * Builds the fixed set of dashboard tiles in code, with nothing read from storage or the network.
 * Each tile carries an icon file, a caption, its grid cell, a colour, a badge flag and the view
 * type it is tied to.
 */
using System.Collections.Generic;
using ALTELIN.Models;
using Xamarin.Forms;
namespace ALTELIN.DataBase
{
   /// <summary>
   /// Holds no state; its only member is the static factory below.
   /// </summary>
   public class DashData
    {
        /// <summary>
        /// Returns a newly built list on each call, so a caller that changes or reorders it does
        /// not affect what other callers get.
        /// </summary>
        public static List<DashSquare> GetDashData()
        {
            // Tiles fill a four-by-four grid in reading order: Column runs 0 to 3 across and Row
            // runs 3 to 6 down, four tiles per row. News is the only tile with HasBadge set, and
            // Masimo and Posters are the only red ones; the rest are transparent.
            return new List<DashSquare>
            {
                new DashSquare{IconImage ="program.png", Text="Program",Column=0,Row=3,NavigateType=typeof(Views.Program),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="faculty.png", Text="Faculty",Column=1,Row=3,NavigateType=typeof(Views.Faculty),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="exhibitor.png", Text="Exhibitors",Column=2,Row=3,NavigateType=typeof(Views.Exhibitors),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="profile.png", Text="Profile",Column=3,Row=3,NavigateType=typeof(Views.Profile),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="Calendar.png", Text="My congress",Column=0,Row=4,NavigateType=typeof(Views.Calendar),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="news.png", Text="News",Column=1,Row=4,NavigateType=typeof(Views.News),color=Color.Transparent,HasBadge=true},
                new DashSquare{IconImage ="evaluation.png", Text="Evaluation",Column=2,Row=4,NavigateType=typeof(Views.Evaluation),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="satellite.png", Text="Satellite",Column=3,Row=4,NavigateType=typeof(Views.Satellite),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="sponsor.png", Text="Sponsors",Column=0,Row=5,NavigateType=typeof(Views.SponsorsChoice),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="twitter.png", Text="Social media",Column=1,Row=5,NavigateType=typeof(Views.SocialMedia),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="socialProgram.png", Text="Social pr.",Column=2,Row=5,NavigateType=typeof(Views.SocialProgram),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="info.png", Text="Info",Column=3,Row=5,NavigateType=typeof(Views.Info),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="map.png", Text="Maps",Column=0,Row=6,NavigateType=typeof(Views.MapCaroussel),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="treats.png", Text="Treats",Column=1,Row=6,NavigateType=typeof(Views.Treats),color=Color.Transparent,HasBadge=false},
                new DashSquare{IconImage ="Masimo.png", Text="Masimo",Column=2,Row=6,NavigateType=typeof(Views.Treats),color=Color.Red,HasBadge=false},
                new DashSquare{IconImage ="poster.png", Text="Posters",Column=3,Row=6,NavigateType=typeof(Views.Treats),color=Color.Red,HasBadge=false},
            };
        }
    }
}
