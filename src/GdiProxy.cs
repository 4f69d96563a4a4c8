/*
 * Hands out shared stock brushes from System.Drawing.Brushes. Because they are process-wide,
 * callers must not dispose them.
 */
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    public static class GdiProxy
    {
        #region Brushes

        public static Brush BlackBrush
        {
            get { return Brushes.Black; }
        }

        public static Brush DarkGrayBrush
        {
            get { return Brushes.DarkGray; }
        }

        #endregion
    }
}
