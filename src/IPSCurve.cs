/*
 * Extends Curve with three limit settings, an absolute, a relative and a warning limit, each
 * carrying its own value, colors and display flag.
 */
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class IPSCurve : Curve
    {
        #region 字段
        private AbsLimit m_AbsLimit;
        private RelLimit m_RelLimit;
        private WarnLimit m_WarnLimit;
        #endregion

        #region Property

        //---------绝对门限---------
        public AbsLimit AbsLimit
        {
            get
            {
                return m_AbsLimit;
            }
            set
            {
                m_AbsLimit = value;
            }
        }

        //---------相对门限---------
        public RelLimit RelLimit
        {
            get
            {
                return m_RelLimit;
            }
            set
            {
                m_RelLimit = value;
            }
        }

        //---------预警门限---------
        public WarnLimit WarnLimit
        {
            get
            {
                return m_WarnLimit;
            }
            set
            {
                m_WarnLimit = value;
            }
        }

        #endregion

        #region 构造
        /// <summary>
        /// The base constructor runs first, so Name is already "IPSCurve" here; each limit is then
        /// created fresh, so two curves share a limit object only if a setter hands them the same
        /// one.
        /// </summary>
        public IPSCurve()
        {
            m_AbsLimit = new AbsLimit();
            m_RelLimit = new RelLimit();
            m_WarnLimit = new WarnLimit();
        }

        #endregion
    }
}
