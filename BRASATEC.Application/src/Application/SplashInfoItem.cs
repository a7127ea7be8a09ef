/*
 * Holds one piece of text to draw, with its font, color, location and string format; being a
 * struct, it is copied on assignment.
 */
using System.Drawing;



namespace BRASATEC.Application
{
    public struct SplashInfoItem
    {
        public string Text
        {
            get;
            set;
        }

        public Font Font
        {
            get;
            set;
        }

        public Color ForeColor
        {
            get;
            set;
        }

        public Point Location
        {
            get;
            set;
        }

        public StringFormat StringFormat
        {
            get;
            set;
        }
    }
}
