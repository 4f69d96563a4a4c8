/*
 * Holds a chart grid's look: background color, line color, dash style and line width. Only the
 * background color gets a matching brush, made in the constructor and rebuilt whenever
 * BackgroundColor is set; the line settings stay plain values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class Grid
    {
        #region 字段
        private Color m_BackgroundColor = Color.FromArgb(255, 254, 218);

        private Color m_PenColor = Color.FromArgb(188, 165, 0);
        private DashStyle m_DashStyle = DashStyle.Dash;
        /// <summary>
        /// A float, unlike Curve.Width, which is an int.
        /// </summary>
        private float m_PenWidth = 1.0f;

        /// <summary>
        /// Public and writable; setting it directly leaves BackgroundColor unchanged, so the two
        /// can differ.
        /// </summary>
        public Brush m_Brush;
        #endregion

        #region Property

        //---------背景颜色---------
        public Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }
            set
            {
                m_BackgroundColor = value;
                // Rebuilt here so the fill brush follows the new background color.
                m_Brush = new SolidBrush(m_BackgroundColor);
            }
        }

        //------------前景颜色---------
        public Color PenColor
        {
            get
            {
                return m_PenColor;
            }
            set
            {
                m_PenColor = value;
            }
        }

        //-------------虚线样式-------
        public DashStyle DashStyle
        {
            get
            {
                return m_DashStyle;
            }
            set
            {
                m_DashStyle = value;
            }
        }

        //-----------线条宽度-------
        public float PenWidth
        {
            get
            {
                return m_PenWidth;
            }
            set
            {
                m_PenWidth = value;
            }
        }

        #endregion

        #region 构造
        public Grid()
        {
            m_Brush = new SolidBrush(m_BackgroundColor);
        }

        #endregion
    }
}
