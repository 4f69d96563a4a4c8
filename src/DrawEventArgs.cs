/*
 * Carries the Graphics of one paint to drawing code. TpuControlBase builds one from each
 * PaintEventArgs and passes it to DoDrawGraphics.
 */
using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    public class DrawEventArgs : EventArgs
    {
        #region Ctor

        /// <summary>
        /// The Graphics is only held here and is never disposed.
        /// </summary>
        public DrawEventArgs(Graphics graphics)
        {
            this.m_Graphics = graphics;
        }

        #endregion

        #region Graphics

        private Graphics m_Graphics;

        public Graphics Graphics
        {
            get { return this.m_Graphics; }
        }

        #endregion
    }
}
