/*
 * Describes one dashboard tile: its icon, label, color, badge flag, the Type to navigate to, and
 * its grid position.
 */
using System;
using Xamarin.Forms;

namespace ALTELIN.Models
{
    public class DashSquare
    {
        public string IconImage { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Column and Row place the tile in a grid layout.
        /// </summary>
        public int Column { get; set;}
        public int Row { get; set; }
        public Type NavigateType { get; set; }
        public Color color { get; set; }
        public bool HasBadge { get; set; }
    }
}
