/*
 * Event data that carries a page Type, set once in the constructor and exposed read-only.
 */
using System;

namespace ALTELIN.Util
{
    public class WidgetTappedEventArgs : EventArgs
    {

        private Type _page;

        public Type Page
        {
            get { return _page; }
        }

        public WidgetTappedEventArgs(Type page)
        {
            _page = page;
        }
    }
}
