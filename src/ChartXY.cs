/*
 * Draws an XY line chart control. Each draw pass can rescale the axis bounds from the curve
 * points, then paints limit bands, grid, axes, tick scales, labels, curves and point markers in a
 * fixed order. PickScaleX and PickScaleY turn the raw bounds into rounded ones plus major and
 * minor step sizes. Every screen position comes from UserToScreenX/Y, which read those bounds and
 * the Spacing margin. All stroking methods share one Pen and the limit methods share scratch point
 * arrays that are overwritten per curve. DrawWarningLimit stores each warning polygon in a
 * dictionary that DrawWarnLimitOutline reads later in the same pass, so that order must be kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
    public class ChartXY : TpuControlBase
    {
        #region Default

        private class Default
        {
            public Default()
            {
            }

            /// <summary>
            /// Ratio below which PickScaleX/Y snap a positive minimum or a negative maximum to
            /// zero. For the range 3 to 33 the ratio is 3 / 30 = 0.1, so the minimum becomes 0.
            /// </summary>
            public static double ZeroLever = 0.25;
            /// <summary>
            /// Targets for CalcStepSize: about five major intervals across each axis and about two
            /// minor intervals per major step.
            /// </summary>
            public static double TargetXSteps = 5;
            public static double TargetYSteps = 5;
            public static double TargetMinorXSteps = 2;
            public static double TargetMinorYSteps = 2;
        }

        #endregion

        #region XMin

        private double m_XMin = 0;

        /// <summary>
        /// Setting any of the four bounds reruns both PickScaleX and PickScaleY, which may round or
        /// clamp the stored bounds. The value read back can therefore differ from the value set:
        /// with XMin 0, setting XMax to 33 reads back as 40.
        /// </summary>
        public double XMin
        {
            get
            {
                return this.m_XMin;
            }
            set
            {
                this.m_XMin = value;
                this.PickScaleX();
                this.PickScaleY();
            }
        }
        #endregion

        #region XMax

        private double m_XMax = 1.0;

        public double XMax
        {
            get
            {
                return this.m_XMax;
            }
            set
            {
                this.m_XMax = value;
                this.PickScaleX();
                this.PickScaleY();
            }
        }
        #endregion

        #region m_XDelta

        // dependent data members
        private double m_XDelta = 1.0;
        #endregion

        #region YMin

        private double m_YMin = 0;

        public double YMin
        {
            get
            {
                return this.m_YMin;
            }
            set
            {
                this.m_YMin = value;
                this.PickScaleX();
                this.PickScaleY();
            }
        }
        #endregion

        #region YMax

        private double m_YMax = 1;

        public double YMax
        {
            get
            {
                return this.m_YMax;
            }
            set
            {
                this.m_YMax = value;
                this.PickScaleX();
                this.PickScaleY();
            }
        }
        #endregion

        #region YDelta

        /// <summary>
        /// m_XDelta and m_YDelta hold XMax - XMin and YMax - YMin as of the last PickScale run.
        /// UserToScreenX/Y divide by them, so they start at 1.0 to match the default 0..1 bounds.
        /// </summary>
        private double m_YDelta = 1.0;
        #endregion

        #region Spacing

        /// <summary>
        /// Margin in pixels between the control edge and the plot area on every side. The screen
        /// mapping, the clip rectangle and the background all use it, and the setter only stores
        /// it.
        /// </summary>
        private double m_Spacing = 40;

        public double Spacing
        {
            get
            {
                return this.m_Spacing;
            }
            set
            {
                this.m_Spacing = value;
            }
        }

        #endregion

        #region Header

        private string m_Header = "Header";

        public string Header
        {
            get
            {
                return this.m_Header;
            }
            set
            {
                this.m_Header = value;
            }
        }
        #endregion

        #region ShowHeader

        private bool m_ShowHeader = true;

        public bool ShowHeader
        {
            get
            {
                return this.m_ShowHeader;
            }
            set
            {
                this.m_ShowHeader = value;
            }
        }
        #endregion

        #region XAxisLabel

        private string m_XAxisLabel = "x-axis";

        public string XAxisLabel
        {
            get
            {
                return this.m_XAxisLabel;
            }
            set
            {
                this.m_XAxisLabel = value;
            }
        }

        #endregion

        #region XAxisMinorScaleIncrements

        /// <summary>
        /// Tick step sizes in user units, recomputed by PickScaleX/Y. The defaults apply until a
        /// bound is set or autoscaling runs. The grid and scale loops advance by these values, so a
        /// zero step would never end them.
        /// </summary>
        private double m_XAxisMinorScaleIncrements = 0.02;

        #endregion

        #region YAxisMinorScaleIncrements

        private double m_YAxisMinorScaleIncrements = 0.02;

        #endregion

        #region XAxisMajorScaleIncrements

        private double m_XAxisMajorScaleIncrements = 0.1;

        #endregion

        #region YAxisMajorScaleIncrements

        private double m_YAxisMajorScaleIncrements = 0.1;

        #endregion

        #region ShowXAxisLabel

        private bool m_ShowXAxisLabel = true;

        public bool ShowXAxisLabel
        {
            get
            {
                return this.m_ShowXAxisLabel;
            }
            set
            {
                this.m_ShowXAxisLabel = value;
            }
        }
        #endregion

        #region YAxisLabel

        // private variables
        private string m_YAxisLabel = "y-axis";

        public string YAxisLabel
        {
            get
            {
                return this.m_YAxisLabel;
            }
            set
            {
                this.m_YAxisLabel = value;
            }
        }

        #endregion

        #region ShowYAxisLabel

        private bool m_ShowYAxisLabel = true;

        public bool ShowYAxisLabel
        {
            get
            {
                return this.m_ShowYAxisLabel;
            }
            set
            {
                this.m_ShowYAxisLabel = value;
            }
        }
        #endregion

        #region AutoScale

        /// <summary>
        /// When true, each draw pass replaces all four bounds with the extent of the curve points,
        /// overriding values set through XMin..YMax.
        /// </summary>
        private bool m_AutoScale = false;

        public bool AutoScale
        {
            get
            {
                return this.m_AutoScale;
            }
            set
            {
                this.m_AutoScale = value;
            }
        }
        #endregion

        #region Curves

        /// <summary>
        /// Returns the live list, so callers can add or remove curves directly. Legend rows follow
        /// list order.
        /// </summary>
        public List<Curve> Curves
        {
            get
            {
                return this._curves;
            }
        }
        #endregion

        #region Ctor

        /// <summary>
        /// Only the curve list and grid are created here. The bounds keep their field defaults with
        /// no PickScale pass.
        /// </summary>
        public ChartXY()
        {
            this._curves = new List<Curve>();
            this.m_bTpuCanFocus = false;
            this.m_Grid = new Grid();
        }
        #endregion

        #region DoDrawGraphics

        /// <summary>
        /// Autoscaling runs first so every later step maps with the current bounds. The background
        /// and limit bands are clipped to the plot area inside the Spacing margin, so band polygons
        /// that extend past the bounds do not spill into the margin. The clip is reset before the
        /// grid, axes and text, which draw into the margin. Curves and markers come last so they
        /// sit on top.
        /// </summary>
        protected override void DoDrawGraphics(DrawEventArgs e, System.Drawing.Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);

            Graphics g = e.Graphics;

            // update boundary of data set.
            UpdateXYMinMax();

            g.SetClip(new System.Drawing.Rectangle((int)Spacing, (int)Spacing, Width - (int)(2 * Spacing), Height - (int)(2 * Spacing)));

            DrawBackground(g);
            DrawAbsLimit(g);
            DrawRelLimit(g);
            DrawWarningLimit(g);
            DrawAbsLimitOutline(g);
            DrawRelLimitOutline(g);
            DrawWarnLimitOutline(g);

            g.ResetClip();

            DrawGrid(g);
            DrawXYAxis(g); // draw axis after grid, otherwise axis is overwritten by background
            DrawXAxisScale(g);
            DrawYAxisScale(g);
            DrawHeader(g);
            DrawXAxisLabel(g);
            DrawYAxisLabel(g);
            DrawCurves(g);
            DrawPlot(g);
        }

        /// <summary>
        /// Fills the same plot rectangle used as the clip, using the grid's brush.
        /// </summary>
        private void DrawBackground(Graphics g)
        {
            g.FillRectangle(this.m_Grid.m_Brush, this.ClientRectangle.Left + (int)Spacing, ClientRectangle.Top + (int)Spacing,
                                                                            Width - (int)(2 * Spacing), Height - (int)(2 * Spacing));
        }

        /// <summary>
        /// Fills a band of constant half-width AbsLimit.Value around each IPSCurve that has this
        /// limit enabled and at least one point. Curves of other types are skipped.
        /// </summary>
        private void DrawAbsLimit(Graphics g)
        {
            foreach (Curve curve in this.Curves)
            {
                IPSCurve ipsCurve = curve as IPSCurve;

                if (ipsCurve != null && ipsCurve.AbsLimit.Enable && ipsCurve.Points.Count > 0)
                {
                    this.FillAbsLimitPoints(ipsCurve);
                    g.FillPolygon(ipsCurve.AbsLimit.m_Brush, this.UserToScreen(this.m_AbsLimitPoints));
                }
            }
        }

        /// <summary>
        /// Builds a band polygon of 2·n points into the shared m_AbsLimitPoints. Entries 0..n-1
        /// follow the curve shifted up by Value in point order, and entries n..2n-1 hold the points
        /// shifted down in reverse order, so the outline runs along the top and back along the
        /// bottom. For 3 points, i = 0 writes slots 0 and 5 and i = 2 writes slots 2 and 3.
        /// Coordinates stay in user units.
        /// </summary>
        private void FillAbsLimitPoints(IPSCurve ipsCurve)
        {
            this.m_AbsLimitPoints = new Point[ipsCurve.Points.Count * 2];
            int index = this.m_AbsLimitPoints.Length - 1;

            for (int i = 0; i < ipsCurve.Points.Count; i++)
            {
                this.m_AbsLimitPoints[i] = new Point(ipsCurve.Points[i]);
                this.m_AbsLimitPoints[i].Y += ipsCurve.AbsLimit.Value;

                this.m_AbsLimitPoints[index] = new Point(ipsCurve.Points[i]);
                this.m_AbsLimitPoints[index].Y -= ipsCurve.AbsLimit.Value;

                index--;
            }
        }

        private void DrawRelLimit(Graphics g)
        {
            foreach (Curve curve in this.Curves)
            {
                IPSCurve ipsCurve = curve as IPSCurve;

                if (ipsCurve != null && ipsCurve.RelLimit.Enable && ipsCurve.Points.Count > 0)
                {
                    this.FillRelLimitPoints(ipsCurve);
                    g.FillPolygon(ipsCurve.RelLimit.m_Brush, this.UserToScreen(this.m_RelLimitPoints));
                }
            }
        }

        /// <summary>
        /// Uses the same slot layout as FillAbsLimitPoints, but the offset is Value percent of each
        /// point's own Y: Y = 50 with Value 10 gives 55 and 45. The offset is zero where Y is 0.
        /// For a negative Y the first half lies below the curve, so Y = -50 gives -55.
        /// </summary>
        private void FillRelLimitPoints(IPSCurve ipsCurve)
        {
            this.m_RelLimitPoints = new Point[ipsCurve.Points.Count * 2];
            int index = this.m_RelLimitPoints.Length - 1;

            for (int i = 0; i < ipsCurve.Points.Count; i++)
            {
                this.m_RelLimitPoints[i] = new Point(ipsCurve.Points[i]);
                this.m_RelLimitPoints[i].Y += this.m_RelLimitPoints[i].Y * ipsCurve.RelLimit.Value / 100;

                this.m_RelLimitPoints[index] = new Point(ipsCurve.Points[i]);
                this.m_RelLimitPoints[index].Y -= this.m_RelLimitPoints[index].Y * ipsCurve.RelLimit.Value / 100;

                index--;
            }
        }

        /// <summary>
        /// Builds each warning band from whichever of the absolute and relative bands is wider at
        /// each point, then pulls it toward the curve to WarnLimit.Value percent. Both Fill methods
        /// run whether or not those limits are enabled, overwriting the shared buffers. The
        /// dictionary is cleared first so it holds only this pass's curves. Any exception is logged
        /// and ends the loop, so later curves are skipped.
        /// </summary>
        private void DrawWarningLimit(Graphics g)
        {
            try
            {
                IPSCurve ipsCurve;
                this.m_WarnLimitOutlines.Clear();

                foreach (Curve curve in this.Curves)
                {
                    ipsCurve = curve as IPSCurve;
                    if (ipsCurve != null && ipsCurve.WarnLimit.Enable && ipsCurve.Points.Count > 0)
                    {
                        this.m_Pen.Color = ipsCurve.WarnLimit.OutlineColor;
                        this.m_Pen.DashStyle = ipsCurve.WarnLimit.DashStyle;
                        this.m_Pen.Width = ipsCurve.Width;

                        this.m_WarnLimitPoints = new Point[ipsCurve.Points.Count * 2];
                        this.m_WarnLimitOutlines[ipsCurve] = this.m_WarnLimitPoints;

                        this.FillAbsLimitPoints(ipsCurve);

                        this.FillRelLimitPoints(ipsCurve);

                        int index = this.m_WarnLimitPoints.Length - 1;

                        // positive warning limit
                        for (int i = 0; i < ipsCurve.Points.Count; i++)
                        {
                            // For the upper half, the band point with the larger Y is kept, then
                            // WarnLimit.Value percent of its distance above the curve. Example: Y
                            // 100, AbsLimit 10 gives 110 and RelLimit 5 gives 105. The value 110
                            // is chosen, and WarnLimit 80 gives 100 + 10 · 80 / 100 = 108.
                            if (this.m_AbsLimitPoints[i].Y > this.m_RelLimitPoints[i].Y)
                            {
                                this.m_WarnLimitPoints[i] = new Point(this.m_AbsLimitPoints[i]);
                            }
                            else
                            {
                                this.m_WarnLimitPoints[i] = new Point(this.m_RelLimitPoints[i]);
                            }

                            this.m_WarnLimitPoints[i].Y = (this.m_WarnLimitPoints[i].Y - ipsCurve.Points[i].Y) * ipsCurve.WarnLimit.Value / 100 + ipsCurve.Points[i].Y;


                            // negative warning limit
                            if (this.m_AbsLimitPoints[index].Y < this.m_RelLimitPoints[index].Y)
                            {
                                this.m_WarnLimitPoints[index] = new Point(this.m_AbsLimitPoints[index]);
                            }
                            else
                            {
                                this.m_WarnLimitPoints[index] = new Point(this.m_RelLimitPoints[index]);
                            }

                            // The lower half mirrors this: the smaller lower value is chosen and
                            // its distance below Points[i] is scaled. In the same example 90 is
                            // picked, giving 100 - 10 · 80 / 100 = 92. The slot index pairs with i
                            // exactly as in FillAbsLimitPoints.
                            this.m_WarnLimitPoints[index].Y = ipsCurve.Points[i].Y - (ipsCurve.Points[i].Y - this.m_WarnLimitPoints[index].Y) * ipsCurve.WarnLimit.Value / 100;

                            index--;
                        }

                        g.FillPolygon(ipsCurve.WarnLimit.m_Brush, this.UserToScreen(this.m_WarnLimitPoints));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Rebuilds the absolute band because the shared buffer holds whichever curve was filled
        /// last. DrawLines draws an open path: up the upper edge, across to the last slot and back
        /// along the lower edge, without closing to the first point. With Count &gt; 0 the array
        /// has at least the two points DrawLines needs.
        /// </summary>
        private void DrawAbsLimitOutline(Graphics g)
        {
            IPSCurve ipsCurve;

            foreach (Curve curve in this.Curves)
            {
                ipsCurve = curve as IPSCurve;

                if (ipsCurve != null && ipsCurve.AbsLimit.Enable && ipsCurve.Points.Count > 0)
                {
                    this.m_Pen.Color = ipsCurve.AbsLimit.OutlineColor;
                    this.m_Pen.DashStyle = ipsCurve.AbsLimit.DashStyle;
                    this.m_Pen.Width = 1;

                    this.FillAbsLimitPoints(ipsCurve);
                    g.DrawLines(this.m_Pen, this.UserToScreen(this.m_AbsLimitPoints));
                }
            }
        }

        /// <summary>
        /// Rebuilds the relative band per curve for the same reason and draws it as the same open
        /// path.
        /// </summary>
        private void DrawRelLimitOutline(Graphics g)
        {
            IPSCurve ipsCurve;

            foreach (Curve curve in this.Curves)
            {
                ipsCurve = curve as IPSCurve;

                if (ipsCurve != null && ipsCurve.RelLimit.Enable && ipsCurve.Points.Count > 0)
                {
                    this.m_Pen.Color = ipsCurve.RelLimit.OutlineColor;
                    this.m_Pen.DashStyle = ipsCurve.RelLimit.DashStyle;
                    this.m_Pen.Width = 1;

                    this.FillRelLimitPoints(ipsCurve);
                    g.DrawLines(this.m_Pen, this.UserToScreen(this.m_RelLimitPoints));
                }
            }
        }

        /// <summary>
        /// Reuses the arrays DrawWarningLimit stored in this pass instead of rebuilding them, so it
        /// must run after that method. A curve with no dictionary entry would make the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private void DrawWarnLimitOutline(Graphics g)
        {
            IPSCurve ipsCurve;

            foreach (Curve curve in this.Curves)
            {
                ipsCurve = curve as IPSCurve;

                if (ipsCurve != null && ipsCurve.WarnLimit.Enable && ipsCurve.Points.Count > 0)
                {
                    this.m_Pen.Color = ipsCurve.WarnLimit.OutlineColor;
                    this.m_Pen.DashStyle = ipsCurve.WarnLimit.DashStyle;
                    this.m_Pen.Width = 1;

                    g.DrawLines(this.m_Pen, this.UserToScreen(this.m_WarnLimitOutlines[ipsCurve]));
                }
            }
        }

        /// <summary>
        /// Draws one vertical line per major X step and one horizontal line per major Y step,
        /// starting at the lower bound. PickScaleX/Y round the bounds to whole steps, so the lines
        /// normally end on the upper bound.
        /// </summary>
        private void DrawGrid(Graphics g)
        {
            this.m_Pen.Color = this.m_Grid.PenColor;
            this.m_Pen.Width = this.m_Grid.PenWidth;
            this.m_Pen.DashStyle = this.m_Grid.DashStyle;

            for (double x = this.m_XMin; x <= this.m_XMax; x += this.m_XAxisMajorScaleIncrements)
            {
                g.DrawLine(this.m_Pen, this.UserToScreenX(x), this.UserToScreenY(this.m_YMin),
                                                                                    this.UserToScreenX(x), this.UserToScreenY(this.m_YMax));
            }

            for (double y = this.m_YMin; y <= this.m_YMax; y += this.m_YAxisMajorScaleIncrements)
            {
                g.DrawLine(this.m_Pen, this.UserToScreenX(this.m_XMin), this.UserToScreenY(y),
                                                                                    this.UserToScreenX(this.m_XMax), this.UserToScreenY(y));
            }
        }

        /// <summary>
        /// Each axis sits at zero when the other axis's minimum is negative, and along that minimum
        /// otherwise. With YMin -5 the x-axis crosses at y = 0; with YMin 2 it lies on the plot's
        /// bottom edge.
        /// </summary>
        private void DrawXYAxis(Graphics g)
        {
            this.m_Pen.Color = Color.Black;
            this.m_Pen.DashStyle = DashStyle.Solid;
            this.m_Pen.Width = 1;

            int pX;
            int pY;

            if (this.m_YMin < 0)
            {
                pY = this.UserToScreenY(0);
            }
            else
            {
                pY = this.UserToScreenY(this.m_YMin);	// move x-axis to YMin
            }

            if (this.m_XMin < 0)
            {
                pX = this.UserToScreenX(0);
            }
            else
            {
                pX = this.UserToScreenX(this.m_XMin); // move y-axis to XMin
            }

            g.DrawLine(this.m_Pen, this.UserToScreenX(this.m_XMin), pY, this.UserToScreenX(this.m_XMax), pY); //x-axis
            g.DrawLine(this.m_Pen, pX, this.UserToScreenY(this.m_YMin), pX, this.UserToScreenY(this.m_YMax)); // y-axis
        }

        /// <summary>
        /// Minor ticks extend 2 px on each side of the x-axis and major ticks 5 px. Each major
        /// label is centered on its tick and placed at pY + 3, because 5 / 2 is integer division
        /// giving 2. The tick row follows the same zero-or-minimum rule as DrawXYAxis.
        /// </summary>
        private void DrawXAxisScale(Graphics g)
        {
            int length = 2;
            this.m_Pen.Color = Color.Black;
            this.m_Pen.DashStyle = DashStyle.Solid;
            this.m_Pen.Width = 1;

            int pY = (this.m_YMin < 0) ? this.UserToScreenY(0) : this.UserToScreenY(this.m_YMin); // move x-axis to zero if YMin is negative, otherwise to YMin

            for (double xPos = this.m_XMin; xPos <= this.m_XMax; xPos += this.m_XAxisMinorScaleIncrements)
            {
                g.DrawLine(this.m_Pen, this.UserToScreenX(xPos), pY - length, this.UserToScreenX(xPos), pY + length);
            }

            // major Scale
            length = 5;

            for (double xPos = this.m_XMin; xPos <= this.m_XMax; xPos += this.m_XAxisMajorScaleIncrements)
            {
                g.DrawLine(this.m_Pen, this.UserToScreenX(xPos), pY - length, this.UserToScreenX(xPos), pY + length);
                g.DrawString(xPos.ToString(), this.Font, this.m_BrushBlack, this.UserToScreenX(xPos) - g.MeasureString(xPos.ToString(), this.Font).Width / 2, pY + length / 2 + 1);
            }
        }

        /// <summary>
        /// Uses the same tick lengths as the x scale. Each label is right-aligned to end `length`
        /// pixels left of the axis and is centered vertically on its tick by half its measured
        /// height.
        /// </summary>
        private void DrawYAxisScale(Graphics g)
        {
            this.m_Pen.Color = Color.Black;
            this.m_Pen.DashStyle = DashStyle.Solid;
            this.m_Pen.Width = 1;

            int pX = this.m_XMin < 0 ? this.UserToScreenX(0) : this.UserToScreenX(this.m_XMin); //move axis to xmin

            int length = 2;
            // draw minor scale
            for (double yPos = this.m_YMin; yPos <= this.m_YMax; yPos += this.m_YAxisMinorScaleIncrements)
            {
                g.DrawLine(this.m_Pen, pX - length, this.UserToScreenY(yPos), pX + length, this.UserToScreenY(yPos));
            }

            //draw major scale
            length = 5;
            for (double yPos = this.m_YMin; yPos <= this.m_YMax; yPos += this.m_YAxisMajorScaleIncrements)
            {
                g.DrawLine(this.m_Pen, pX - length, this.UserToScreenY(yPos), pX + length, this.UserToScreenY(yPos));
                g.DrawString(yPos.ToString(), this.Font, this.m_BrushBlack, pX - (g.MeasureString(yPos.ToString(), this.Font).Width + length), this.UserToScreenY(yPos) - g.MeasureString(yPos.ToString(), this.Font).Height / 2);
            }
        }

        /// <summary>
        /// Centers the header on half of ClientRectangle.Right and places it 1.5 text heights above
        /// the top of the plot. That is the same row DrawYAxisLabel uses, and the height is
        /// measured from the y-axis label text.
        /// </summary>
        private void DrawHeader(Graphics g)
        {
            if (!this.m_ShowHeader)
            {
                return;
            }

            g.DrawString(this.m_Header, this.Font, this.m_BrushBlack, this.ClientRectangle.Right / 2 - g.MeasureString(this.m_Header, this.Font).Width / 2, (float)(this.UserToScreenY(this.m_YMax) - g.MeasureString(this.m_YAxisLabel, this.Font).Height * 1.5));
        }

        /// <summary>
        /// Centered horizontally, with its measured height placing the text's bottom at the client
        /// rectangle's bottom, inside the lower margin.
        /// </summary>
        private void DrawXAxisLabel(Graphics g)
        {
            if (!this.m_ShowXAxisLabel)
            {
                return;
            }

            g.DrawString(this.m_XAxisLabel, this.Font, this.m_BrushBlack, this.ClientRectangle.Right / 2 - g.MeasureString(this.m_XAxisLabel, this.Font).Width / 2, this.ClientRectangle.Bottom - g.MeasureString(this.m_XAxisLabel, this.Font).Height);
        }

        /// <summary>
        /// Centered on the screen x of XMin, the plot's left edge, in the header's row.
        /// </summary>
        private void DrawYAxisLabel(Graphics g)
        {
            if (!this.m_ShowYAxisLabel)
            {
                return;
            }

            g.DrawString(this.m_YAxisLabel, this.Font, this.m_BrushBlack, this.UserToScreenX(this.m_XMin) - g.MeasureString(this.m_YAxisLabel, this.Font).Width / 2, (float)(this.UserToScreenY(this.m_YMax) - g.MeasureString(this.m_YAxisLabel, this.Font).Height * 1.5));
        }

        /// <summary>
        /// Draws each enabled curve as a polyline (DrawLines needs at least two points) and its
        /// legend entry. The entry is a short line sample from +10 to +20 px, then the name at +25
        /// px, in rows one text height apart from the plot's top-left. posFactor counts every
        /// curve, so a disabled curve leaves its row empty and rows keep their list positions.
        /// </summary>
        private void DrawCurves(Graphics g)
        {
            int posFactor = 0;
            foreach (Curve curve in this.Curves)
            {
                if (curve.Enable)
                {
                    this.m_Pen.Color = curve.Color;
                    this.m_Pen.Width = curve.Width;
                    this.m_Pen.DashStyle = curve.DashStyle;
                    if (curve.Points.Count > 1)
                    {
                        g.DrawLines(this.m_Pen, this.UserToScreen(curve.Points.ToArray()));
                    }

                    if (curve.NameShow)
                    {
                        int charHeight = (int)g.MeasureString(curve.Name, this.Font).Height;
                        //horizontal line
                        g.DrawLine(this.m_Pen, this.UserToScreenX(this.m_XMin) + 10, this.UserToScreenY(this.m_YMax) + charHeight / 2 + (charHeight * posFactor),
                                               this.UserToScreenX(this.m_XMin) + 20, this.UserToScreenY(this.m_YMax) + charHeight / 2 + (charHeight * posFactor));
                        //text					
                        g.DrawString(curve.Name, this.Font, curve.m_Brush, this.UserToScreenX(this.m_XMin) + 25, this.UserToScreenY(this.m_YMax) + charHeight * posFactor);
                    }
                }

                posFactor++;
            }
        }

        /// <summary>
        /// Marks each point of every enabled curve with Plot enabled using a filled circle of
        /// diameter Plot.Size. diameter / 2 is integer division, so an odd size such as 5 spans x -
        /// 2 to x + 3.
        /// </summary>
        private void DrawPlot(Graphics g)
        {
            foreach (Curve curve in this.Curves)
            {
                if (curve.Enable && (curve.Plot.Enable))
                {
                    int diameter = curve.Plot.Size;

                    foreach (Point point in curve.Points)
                    {
                        g.FillEllipse(curve.Plot.m_Brush,
                                       this.UserToScreenX(point.X) - diameter / 2,
                                       this.UserToScreenY(point.Y) - diameter / 2,
                                       diameter,
                                       diameter);
                    }
                }
            }
        }
        #endregion

        #region AddCurve

        /// <summary>
        /// Appends the curve and returns its index, which is Count - 1 after the add, so the first
        /// curve gets 0.
        /// </summary>
        public int AddCurve(IPSCurve ipsCurve)
        {
            this.Curves.Add(ipsCurve);

            return this.Curves.Count - 1;
        }
        #endregion

        #region UpdateXYMinMax

        /// <summary>
        /// Writes the fields directly rather than through the XMin..YMax setters, so PickScaleX/Y
        /// run once each at the end. If no curve has any point, the minima stay at double.MaxValue
        /// and the maxima at double.MinValue. Both ranges are then inverted and PickScaleX/Y return
        /// at their first check.
        /// </summary>
        private void UpdateXYMinMax()
        {
            if (!this.m_AutoScale)
            {
                return;
            }

            if (this.Curves.Count == 0)
            {
                return;
            }
            double xMax = double.MinValue;
            double xMin = double.MaxValue;

            double yMax = double.MinValue;
            double yMin = double.MaxValue;

            foreach (Curve curve in this.Curves)
            {
                foreach (Point point in curve.Points)
                {
                    if (point.X > xMax)
                    {
                        xMax = point.X;
                    }
                    if (point.X < xMin)
                    {
                        xMin = point.X;
                    }

                    if (point.Y > yMax)
                    {
                        yMax = point.Y;
                    }
                    if (point.Y < yMin)
                    {
                        yMin = point.Y;
                    }
                }
            }

            this.m_XMax = xMax;
            this.m_XMin = xMin;
            this.m_YMax = yMax;
            this.m_YMin = yMin;

            this.PickScaleX();
            this.PickScaleY();
        }
        #endregion

        #region CalcBoundedStepSize

        /// <summary>
        /// Works like CalcStepSize but rounds the normalized step up with Ceiling before snapping
        /// to 1, 2, 5 or 10. The step is therefore never below range / maxSteps, and the range fits
        /// in at most maxSteps steps. For range 7 and maxSteps 5: 1.4, magnitude 1, ceiling 2,
        /// giving step 2 and four steps.
        /// </summary>
        protected double CalcBoundedStepSize(double range, double maxSteps)
        {
            double stepSize = range / maxSteps;

            double baseValue = Math.Floor(Math.Log10(stepSize));
            double magnitude = Math.Pow(10.0, baseValue);

            double factor = Math.Ceiling(stepSize / magnitude);
            if (factor > 5.0)
            {
                factor = 10.0;
            }
            else if (factor > 2.0)
            {
                factor = 5.0;
            }
            else if (factor > 1.0)
            {
                factor = 2.0;
            }

            return factor * magnitude;
        }
        #endregion

        #region CalcStepSize

        /// <summary>
        /// Snaps range / targetSteps to 1, 2, 5 or 10 times a power of ten after rounding the
        /// normalized value to the nearest integer, so the step count is only near targetSteps.
        /// Range 33, target 5: 6.6, magnitude 1, (int)7.1 = 7, which is above 5, giving 10. Range
        /// 10, target 2: 5, (int)5.5 = 5, giving 5.
        /// </summary>
        protected static double CalcStepSize(double range, double targetSteps)
        {
            double stepSize = range / targetSteps;

            // Get the magnitude of x and a magnitude normalized step size
            double baseValue = Math.Floor(Math.Log10(stepSize));
            double magnitude = Math.Pow(10.0, baseValue);

            // pick a nice, rounded step size in the normalized range (1-10)
            // based on the step size we'd get if we used targetSteps
            double factor = (int)(stepSize / magnitude + 0.5);
            if (factor > 5.0)
            {
                factor = 10.0;
            }
            else if (factor > 2.0)
            {
                factor = 5.0;
            }
            else if (factor > 1.0)
            {
                factor = 2.0;
            }

            // scale up to get the actual step size to use
            return factor * magnitude;
        }
        #endregion

        #region PickScaleX

        /// <summary>
        /// Pads an empty range, snaps a near-zero bound to zero, picks the major and minor steps,
        /// then widens the bounds outward to whole major steps. From 0 and 33: major 10 and minor
        /// 5, XMin stays 0, and XMax becomes 33 + 10 - 3 = 40, so m_XDelta is 40.
        /// </summary>
        private void PickScaleX()
        {
            // an inverted range is kept as set until the other bound follows
            if (this.m_XMax < this.m_XMin)
            {
                return;
            }

            // Do something reasonable if the curve ends up with zero height
            // The idea here is just to pad out either end by 20%
            if (this.m_XMax - this.m_XMin < 1e-30)
            {
                // Equal bounds of 5 and 5 become 4 and 6, moving 20 percent of their magnitude
                // each way. A zero bound moves by 0.2 instead, so 0 and 0 become -0.2 and 0.2.
                this.m_XMax += 0.2 * (this.m_XMax == 0.0 ? 1.0 : Math.Abs(this.m_XMax));
                this.m_XMin -= 0.2 * (this.m_XMin == 0.0 ? 1.0 : Math.Abs(this.m_XMin));
            }

            // check if Min or Max are very close to 0, and therefore are clamped to 0
            if (this.m_XMin > 0 && this.m_XMin / (this.m_XMax - this.m_XMin) < Default.ZeroLever)
            {
                this.m_XMin = 0;
            }
            // This is the mirror rule for an all-negative range: -33 to -3 gives |-3 / 30| = 0.1,
            // so XMax becomes 0.
            if (this.m_XMax < 0 && Math.Abs(this.m_XMax / (this.m_XMax - this.m_XMin)) < Default.ZeroLever)
            {
                this.m_XMax = 0;
            }

            this.m_XAxisMajorScaleIncrements = CalcStepSize(this.m_XMax - this.m_XMin, Default.TargetXSteps);
            this.m_XAxisMinorScaleIncrements = CalcStepSize(this.m_XAxisMajorScaleIncrements, Default.TargetMinorXSteps);

            // adjust Min and Max to the nearest step
            this.m_XMin -= this.MyMod(this.m_XMin, this.m_XAxisMajorScaleIncrements);
            // MyMod's result has the sign of the step, so XMin always moves down to a multiple of
            // the step (-7 with step 5 becomes -10). XMax moves up unless it already lies on one.
            this.m_XMax = this.MyMod(this.m_XMax, this.m_XAxisMajorScaleIncrements) == 0 ? this.m_XMax : this.m_XMax + this.m_XAxisMajorScaleIncrements - this.MyMod(this.m_XMax, this.m_XAxisMajorScaleIncrements);

            this.m_XDelta = this.m_XMax - this.m_XMin;
        }
        #endregion

        #region PickScaleY

        /// <summary>
        /// Applies the same steps as PickScaleX to the Y bounds, leaving m_YDelta for
        /// UserToScreenY.
        /// </summary>
        private void PickScaleY()
        {
            // an inverted range is kept as set until the other bound follows
            if (this.m_YMax < this.m_YMin)
            {
                return;
            }

            // Do something reasonable if the curve ends up with zero height
            // The idea here is just to pad out either end by 20%
            if (this.m_YMax - this.m_YMin < 1e-30)
            {
                this.m_YMax += 0.2 * (this.m_YMax == 0.0 ? 1.0 : Math.Abs(this.m_YMax));
                this.m_YMin -= 0.2 * (this.m_YMin == 0.0 ? 1.0 : Math.Abs(this.m_YMin));
            }

            // check if Min or Max are very close to 0, and therefore are clamped to 0
            if (this.m_YMin > 0 && this.m_YMin / (this.m_YMax - this.m_YMin) < Default.ZeroLever)
            {
                this.m_YMin = 0;
            }
            if (this.m_YMax < 0 && Math.Abs(this.m_YMax / (this.m_YMax - this.m_YMin)) < Default.ZeroLever)
            {
                this.m_YMax = 0;
            }

            this.m_YAxisMajorScaleIncrements = CalcStepSize(this.m_YMax - this.m_YMin, Default.TargetYSteps);
            this.m_YAxisMinorScaleIncrements = CalcStepSize(this.m_YAxisMajorScaleIncrements, Default.TargetMinorYSteps);

            // adjust Min and Max to the nearest step
            this.m_YMin -= this.MyMod(this.m_YMin, this.m_YAxisMajorScaleIncrements);
            this.m_YMax = this.MyMod(this.m_YMax, this.m_YAxisMajorScaleIncrements) == 0 ? this.m_YMax : this.m_YMax + this.m_YAxisMajorScaleIncrements - this.MyMod(this.m_YMax, this.m_YAxisMajorScaleIncrements);

            this.m_YDelta = this.m_YMax - this.m_YMin;
        }
        #endregion

        #region MyMod

        //calc remainder
        protected double MyMod(double x, double y)
        {
            // Floored remainder with the sign of y, unlike the % operator. MyMod(-7, 5) gives z =
            // -1.4 and floor -2, so 5 · 0.6 is 3 up to rounding, where -7 % 5 is -2. A zero
            // divisor returns 0, leaving the caller's bound unchanged.
            if (y == 0)
            {
                return 0;
            }
            double z = x / y;
            return y * (z - Math.Floor(z));
        }
        #endregion

        #region UserToScreen

        /// <summary>
        /// Maps each user-space point to a pixel point in a newly allocated array, so the scratch
        /// buffers keep their user coordinates.
        /// </summary>
        private System.Drawing.Point[] UserToScreen(Point[] points)
        {
            System.Drawing.Point[] absPoints = new System.Drawing.Point[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                absPoints[i] = this.UserToScreen(points[i]);
            }

            return absPoints;
        }

        private System.Drawing.Point UserToScreen(Point point)
        {
            // Convert [x, y] user coords to screen coordinates
            return new System.Drawing.Point(this.UserToScreenX(point.X), this.UserToScreenY(point.Y));
        }

        /// <summary>
        /// Linear map from [XMin, XMin + XDelta] onto [Spacing, Width - Spacing], truncated to int.
        /// With Width 400, Spacing 40, XMin 0 and XDelta 40, x = 10 maps to 10 · 320 / 40 + 40 =
        /// 120.
        /// </summary>
        private int UserToScreenX(double x)
        {
            return (int)(((x - this.m_XMin) * (this.Width - 2 * this.m_Spacing) / this.m_XDelta) + this.m_Spacing);
        }

        /// <summary>
        /// Inverted so larger values go up: YMin lands at Height - Spacing and YMin + YDelta at
        /// Spacing. With Height 300, Spacing 40, YMin 0 and YDelta 10, y = 10 gives 40 and y = 0
        /// gives 260.
        /// </summary>
        private int UserToScreenY(double y)
        {
            return (int)((this.Height - 2 * this.m_Spacing) * (1.0 - (y - this.m_YMin) / this.m_YDelta) + this.m_Spacing);
        }
        #endregion

        #region Props

        private List<Curve> _curves;

        /// <summary>
        /// Its color, width and dash style carry over between methods, which is why each stroking
        /// method sets all three before drawing.
        /// </summary>
        private Pen m_Pen = new Pen(Color.Black, 1);
        private Pen m_PenBlack = new Pen(Color.Black, 1);
        private Pen m_PenLightGray = new Pen(Color.LightGray, 1);

        private Brush m_BrushBlack = new SolidBrush(Color.Black);

        #endregion

        #region Grid
        private Grid m_Grid;
        #endregion

        #region AbsLimit Points
        /// <summary>
        /// Scratch band polygons in user coordinates, rebuilt per curve by the Fill methods. Each
        /// holds only the curve filled last.
        /// </summary>
        private Point[] m_AbsLimitPoints;
        #endregion

        #region RelLimit Points
        private Point[] m_RelLimitPoints;
        #endregion

        #region WarnLimit Points
        private Point[] m_WarnLimitPoints;
        /// <summary>
        /// Warning polygons from the current pass keyed by curve. DrawWarningLimit fills this and
        /// DrawWarnLimitOutline reads it.
        /// </summary>
        private Dictionary<IPSCurve, Point[]> m_WarnLimitOutlines = new Dictionary<IPSCurve, Point[]>();
        #endregion
    }
}
