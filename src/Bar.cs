/*
 * Carries the data and display settings for one bar: name, value, width, whether the name and
 * value are shown, start and end colors, dash style, fill flag and an opaque Tag. Every member is
 * a plain stored value with no checks or side effects. The constructor sets only the name and
 * value and clears the Tag. All other members keep their field initializers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class Bar
    {
        #region Tag
        /// <summary>
        /// Free slot for caller data. It is never read here.
        /// </summary>
        private object m_Tag;

        public object Tag
        {
            get { return this.m_Tag; }
            set { this.m_Tag = value; }
        }

        #endregion

        #region Name

        private string m_Name;

        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
        #endregion

        #region NameShow

        private bool m_NameShow = true;

        public bool NameShow
        {
            get { return this.m_NameShow; }
            set { this.m_NameShow = value; }
        }
        #endregion

        #region Width

        /// <summary>
        /// Width defaults to 1.0 and may be changed by any setter without checks.
        /// </summary>
        private double m_Width = 1.0;

        public double Width
        {
            get { return this.m_Width; }
            set { this.m_Width = value; }
        }

        #endregion

        #region Value

        private double m_Value;

        public double Value
        {
            get { return this.m_Value; }
            set { this.m_Value = value; }
        }
        #endregion

        #region ValueShow

        private bool m_ValueShow = true;

        public bool ValueShow
        {
            get { return this.m_ValueShow; }
            set { this.m_ValueShow = value; }
        }
        #endregion

        #region EndColor

        /// <summary>
        /// The two colors default to red and dark red. Nothing here enforces any relation between
        /// them.
        /// </summary>
        private Color m_EndColor = Color.DarkRed;

        public Color EndColor
        {
            get { return this.m_EndColor; }
            set { this.m_EndColor = value; }
        }

        #endregion

        #region StartColor

        private Color m_StartColor = Color.Red;

        public Color StartColor
        {
            get { return this.m_StartColor; }
            set { this.m_StartColor = value; }
        }
        #endregion

        #region DashStyle

        /// <summary>
        /// With no initializer this is the enum's default, DashStyle.Solid.
        /// </summary>
        private DashStyle m_DashStyle;

        public DashStyle DashStyle
        {
            get { return this.m_DashStyle; }
            set { this.m_DashStyle = value; }
        }
        #endregion

        #region Fill

        private bool m_Fill = true;

        public bool Fill
        {
            get { return this.m_Fill; }
            set { this.m_Fill = value; }
        }
        #endregion

        #region Ctor

        /// <summary>
        /// Name is stored as given, so it may be null or empty.
        /// </summary>
        public Bar(string name, double value)
        {
            this.m_Tag = null;
            this.m_Name = name;
            this.m_Value = value;
        }
        #endregion
    }
}
