/*
 * Holds the drawing settings of one chart curve: its name, a list of double-precision points, line
 * color, width and dash style, a Plot for sample markers, and an enable flag. It stores values
 * only and leaves drawing to whatever reads it. The public brush follows the color through the
 * Color setter, so a reader can fill with m_Brush without building its own.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class Curve
    {
        #region 字段
        private string m_Name;
        private bool m_NameShow = true;

        /// <summary>
        /// Point here resolves to this namespace's own Point class with double coordinates, not
        /// System.Drawing.Point, because types of the enclosing namespace take precedence over
        /// using directives.
        /// </summary>
        private List<Point> m_Points;

        private Color m_Color = Color.Red;
        private int m_Width = 1;
        /// <summary>
        /// Never initialized, so it starts at the enum's zero value, DashStyle.Solid.
        /// </summary>
        private DashStyle m_DashStyle;

        private Plot m_Plot;

        private bool m_Enable = true;

        /// <summary>
        /// Created in the constructor and replaced by the Color setter; assigning it directly does
        /// not change Color.
        /// </summary>
        public Brush m_Brush;
        #endregion

        #region Property

        //---------名称---------
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public bool NameShow
        {
            get
            {
                return m_NameShow;
            }
            set
            {
                m_NameShow = value;
            }
        }

        //---------点集---------
        public List<Point> Points
        {
            get
            {
                return m_Points;
            }
            set
            {
                m_Points = value;
            }
        }

        //---------颜色---------
        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
                // A new brush is made on every set so the brush follows the new color.
                m_Brush = new SolidBrush(m_Color);
            }
        }

        //---------线条宽度---------
        public int Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        //-----------虚线样式---------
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


        //-----------采样数据样式---------
        public Plot Plot
        {
            get { return m_Plot; }
            set { m_Plot = value; }
        }

        //----------曲线启用---------
        public bool Enable
        {
            get
            {
                return m_Enable;
            }
            set
            {
                m_Enable = value;
            }
        }
        #endregion

        #region 构造
        public Curve()
        {
            this.m_Points = new List<Point>();
            m_Plot = new Plot();
            // Uses the runtime type, so an IPSCurve instance is named "IPSCurve" rather than
            // "Curve".
            this.m_Name = this.GetType().Name;
            m_Brush = new SolidBrush(m_Color);
        }

        #endregion

    }
}
