using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    public class TpuControlBase : Control
    {
        #region Ctor

        public TpuControlBase()
        {
            // every drawing step scales to Width and Height, so a resize repaints the whole control
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        #endregion

        #region TpuCanFocus

        // set by a derived control in its constructor; read once the control is created
        protected bool m_bTpuCanFocus = true;

        protected override void OnCreateControl()
        {
            this.SetStyle(ControlStyles.Selectable, this.m_bTpuCanFocus);
            base.OnCreateControl();
        }

        #endregion

        #region Paint

        protected override void OnPaint(PaintEventArgs e)
        {
            this.DoDrawGraphics(new DrawEventArgs(e.Graphics), this.ClientRectangle);
            base.OnPaint(e);
        }

        protected virtual void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            using (Brush brush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(brush, rcClient);
            }
        }

        #endregion
    }
}
