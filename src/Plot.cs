/*
 * Holds how the sample points of a curve are marked: whether markers show, their color and their
 * size, with a brush that follows the color through the Color setter.
 */
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class Plot
    {
        #region 字段
        /// <summary>
        /// Defaults to false, so markers stay hidden until Enable is set.
        /// </summary>
        private bool m_Enable;
        private Color m_Color = Color.FromArgb(111, 58, 0);
        private int m_Size = 4;

        public Brush m_Brush;
        #endregion

        #region Property
        //-----------采样数据颜色---------
        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
                m_Brush = new SolidBrush(m_Color);
            }
        }

        //-------------采样数据大小-------
        public int Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }
      
        //采样数据显示   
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
        public Plot()
        {
            // Builds the first brush from the default color, since field initializers do not run
            // the Color setter.
            m_Brush = new SolidBrush(m_Color);
        }

        #endregion
    }

}
