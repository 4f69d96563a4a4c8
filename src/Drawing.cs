using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.Drawing
{
    public static class Drawing
    {
        #region MeasureStringEx

        // Size of text as DrawString draws it from a point of r: one line, not wrapped to r's width.
        public static Size MeasureStringEx(Graphics g, string text, Font font, Rectangle r)
        {
            return Size.Ceiling(g.MeasureString(text, font, r.Location, StringFormat.GenericDefault));
        }

        #endregion
    }
}
