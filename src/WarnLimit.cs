/*
 * Holds the settings of a warning limit, laid out like RelLimit: a value defaulting to 50, a fill
 * color with a matching brush, an outline color and dash style, and a display flag that starts
 * off. Its default outline color and dash style equal RelLimit's, and the outline color also
 * equals Grid's default line color.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class WarnLimit
    {
        #region 字段
        private bool m_Enable;
        private Color m_Color = Color.FromArgb(255, 253, 169);
        private double m_Value = 50;
        private DashStyle m_DashStyle = DashStyle.Dash;
        private Color m_OutlineColor = Color.FromArgb(188, 165, 0);

        public Brush m_Brush;
        #endregion

        #region Property

        //----------预警门限颜色--------
        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
                // A new brush per set keeps the fill brush on the chosen color; the outline
                // settings have no brush.
                m_Brush = new SolidBrush(m_Color);
            }
        }

        //----------预警门限值--------
        public double Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        //----------预警门限显示--------
        public bool Enable
        {
            get { return m_Enable; }
            set { m_Enable = value; }
        }

        //轮廓线样式
        public DashStyle DashStyle
        {
            set { m_DashStyle = value; }
            get { return m_DashStyle; }
        }

        //轮廓线颜色
        public Color OutlineColor
        {
            set { m_OutlineColor = value; }
            get { return m_OutlineColor; }
        }

        #endregion

        #region 构造
        public WarnLimit()
        {
            m_Brush = new SolidBrush(m_Color);
        }

        #endregion

    }
}
