/*
 * Holds the settings for one limit band: a half-width Value (default 10), a fill color with its
 * cached brush, an enable flag, and an outline dash style and outline color. The constructor and
 * the Color setter both build m_Brush from the current color, so the brush always matches Color.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class AbsLimit
    {
        #region Ctor

        public AbsLimit()
        {
            this.m_Brush = new SolidBrush(this.m_Color);
        }

        #endregion

        #region Value
        private double m_Value = 10.0;

        public double Value
        {
            get { return this.m_Value; }
            set { this.m_Value = value; }
        }

        #endregion

        #region Color
        private Color m_Color = Color.FromArgb(255, 251, 119);

        public Color Color
        {
            get
            {
                return this.m_Color;
            }
            set
            {
                this.m_Color = value;
                // Replacing the brush here keeps m_Brush in step with the color. Assigning m_Brush
                // directly leaves the two out of step.
                this.m_Brush = new SolidBrush(this.m_Color);
            }
        }

        public Brush m_Brush;	// Don't put property here, keep it as simple as possible.

        #endregion

        #region Enable
        /// <summary>
        /// Disabled by default, so nothing is drawn for this limit until Enable is set.
        /// </summary>
        private bool m_Enable = false;

        public bool Enable
        {
            get { return this.m_Enable; }
            set { this.m_Enable = value; }
        }        

        #endregion

        #region DashStyle
        private DashStyle m_DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

        public DashStyle DashStyle
        {
            get { return this.m_DashStyle; }
            set { this.m_DashStyle = value; }
        }        

        #endregion

        #region OutlineColor
        private Color m_OutlineColor = Color.FromArgb(188, 165, 0);

        public Color OutlineColor
        {
            get { return this.m_OutlineColor; }
            set { this.m_OutlineColor = value; }
        }        
        #endregion
    }
}
