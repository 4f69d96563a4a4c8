/*
 * A mutable pair of double coordinates used for curve data.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class Point
    {
        #region 字段
        public double X;
        public double Y;
        #endregion

        #region 构造
        public Point(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Copies both values, so later changes to either point do not affect the other; a null
        /// argument throws NullReferenceException.
        /// </summary>
        public Point(Point point)
        {
            this.X = point.X;
            this.Y = point.Y;
        }
        #endregion
    }
}
