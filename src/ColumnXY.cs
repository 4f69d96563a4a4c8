/*
 * Renders a column chart: each paint maps bar values from user coordinates to pixels inside a
 * margin of Spacing on every side, then draws background, grid, axes, Y tick labels, captions and
 * bars in that fixed order. The axis bounds, their deltas and tick increments are shared state.
 * Every bound setter and each auto-scaled paint runs PickScaleX and PickScaleY, which widen,
 * zero-anchor and snap the bounds before UserToScreenX and UserToScreenY read them. One Pen is
 * reused by every drawing step, so later steps inherit whatever an earlier one left unset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
	public class ColumnXY : TpuControlBase
	{
		public ColumnXY() : base()
		{
			m_Bars = new List<Bar>();
			m_bTpuCanFocus = false;
			m_Grid = new Grid();
		}

		protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient) 
		{ 
			base.DoDrawGraphics (e, rcClient); 
    
			// Draw our new chart...
			Graphics g = e.Graphics;
			// Auto-scaling must run first because every later step converts coordinates through
			// the bounds and deltas it may rewrite.
			UpdateXYMinMax();  //update doubles after getting new data in series
			// The clip limits only the background fill to the plot rectangle. It is reset right
			// after so that axes, tick labels and captions drawn in the margin are not cut off.
			g.SetClip( new System.Drawing.Rectangle((int)Spacing, (int)Spacing , Width - (int) (2* Spacing), Height - (int)(2*Spacing)));

			DrawBackground(g);
			g.ResetClip();
			DrawGrid(g);
			DrawXYAxis(g);
			DrawYAxisScale(g);
			DrawHeader(g);
			DrawXAxisLabel(g);
			DrawYAxisLabel(g);
			DrawBars(g);
		}

		/// <summary>
		/// With the lower bound at its default of 0, the initial X range is 0 to 1.
		/// </summary>
		double m_XMax = 1.0;
		/// <summary>
		/// Setting any bound re-runs both scale pickers, so the stored value can differ from the
		/// one assigned: it may be pulled to zero or snapped outward to a multiple of the major
		/// increment. With AutoScale on, the next paint with bars overwrites it.
		/// </summary>
		public double XMin
		{
			get
			{
				return m_XMin;
			}
			set
			{
				m_XMin = value;
				PickScaleX();
				PickScaleY();
			}
		}
		public double XMax
		{
			get
			{
				return m_XMax;
			}
			set
			{
				m_XMax = value;
				PickScaleX();
				PickScaleY();
			}
		}
		public double YMin
		{
			get
			{
				return m_YMin;
			}
			set
			{
				m_YMin = value;
				PickScaleX();
				PickScaleY();
			}
		}
		public double YMax
		{
			get
			{
				return m_YMax;
			}
			set
			{
				m_YMax = value;
				PickScaleX();
				PickScaleY();
			}
		}
		/// <summary>
		/// Pixel margin between the control edge and the plot area on all four sides. It is
		/// truncated to int for clipping and the background, but used unrounded in the coordinate
		/// mapping.
		/// </summary>
		public double Spacing
		{
			get
			{
				return m_Spacing;
			}
			set
			{
				m_Spacing = value;
			}
		}
		public string Header
		{
			get
			{
				return m_Header;
			}
			set
			{
				m_Header = value;
			}
		}
		public bool ShowHeader
		{
			get
			{
				return m_ShowHeader;
			}
			set
			{
				m_ShowHeader = value;
			}
		}
		public string XAxisLabel
		{
			get
			{
				return m_XAxisLabel;
			}
			set
			{
				m_XAxisLabel = value;
			}
		}
		public bool ShowXAxisLabel
		{
			get
			{
				return m_ShowXAxisLabel;
			}
			set
			{
				m_ShowXAxisLabel = value;
			}
		}
		public string YAxisLabel
		{
			get
			{
				return m_YAxisLabel;
			}
			set
			{
				m_YAxisLabel = value;
			}
		}
		public bool ShowYAxisLabel
		{
			get
			{
				return m_ShowYAxisLabel;
			}
			set
			{
				m_ShowYAxisLabel = value;
			}
		}
		/// <summary>
		/// When true, every paint with at least one bar replaces all four bounds from Bars; with no
		/// bars the current bounds stay.
		/// </summary>
		public bool AutoScale
		{
			get
			{
				return m_AutoScale;
			}
			set
			{
				m_AutoScale = value;
			}
		}

		/// <summary>
		/// Returns the live list, so bars added or removed by callers are drawn and scaled on the
		/// next paint.
		/// </summary>
		public List<Bar> Bars
		{
			get
			{
				return m_Bars;
			}
		}
		#region defaults
        /// <summary>
        /// Tuning constants read by PickScaleX and PickScaleY.
        /// </summary>
        class Default
        {
            public Default() { }
            /// <summary>
            /// A positive minimum below a quarter of the range is moved to zero, e.g. 1..9 gives
            /// 1/8 = 0.125 and becomes 0..9. A negative maximum is treated the same way.
            /// </summary>
            public static double ZeroLever = 0.25;
	        /// <summary>
	        /// Desired number of major steps across a range; the minor targets split each major
	        /// step into about two.
	        /// </summary>
	        public static double TargetXSteps = 5.0;
	        public static double TargetYSteps = 5.0;
	        public static double TargetMinorXSteps = 2.0;
	        public static double TargetMinorYSteps = 2.0;
        }
		#endregion

		/// <summary>
		/// Kept equal to the current maximum minus minimum by the pickers, except while the range
		/// is inverted, and used as the divisor in the coordinate mapping.
		/// </summary>
		double m_XDelta = 1.0;
		double m_YMax = 1.0;
		double m_YDelta = 1.0;
		double m_Spacing = 40;

		/// <summary>
		/// These defaults hold only until the first scale pick replaces them.
		/// </summary>
		private double m_XAxisMinorScaleIncrements = 0.02;
		private double m_YAxisMinorScaleIncrements = 0.02;
		private double m_XAxisMajorScaleIncrements = 0.1;
		private double m_YAxisMajorScaleIncrements = 0.1;
		private string m_Header = "Header";
		private bool m_ShowHeader = true;
		private string m_XAxisLabel = "x-axis";
		private bool m_ShowXAxisLabel = true;
		private string m_YAxisLabel = "y-axis";
		private bool m_ShowYAxisLabel = true;

		const int m_MinSpacing = 2;

		/// <summary>
		/// Each drawing step sets the color and dash style of this shared pen, and most also set
		/// its width, before using it.
		/// </summary>
		private System.Drawing.Pen m_Pen = new Pen(Color.Black, 1);
		private System.Drawing.Pen m_PenBlack = new Pen(Color.Black, 1);
		private System.Drawing.Pen m_PenLightGray = new Pen(Color.LightGray, 1);
		private System.Drawing.Brush m_BrushBlack = new SolidBrush(Color.Black);

		private double m_YMin;
		private double m_XMin;

		private Grid m_Grid;

		private bool m_AutoScale = false;

		private void DrawBackground(System.Drawing.Graphics g)
		{
			g.FillRectangle(this.m_Grid.m_Brush,this.ClientRectangle.Left + (int)Spacing, this.ClientRectangle.Top + (int)Spacing, Width - (int)(2*Spacing), Height - (int)(2*Spacing));
		}

		

		/// <summary>
		/// Draws a line at every major Y increment from YMin up to YMax across the full X range; Y
		/// 0..10 with step 2 gives six lines.
		/// </summary>
		private void DrawGrid(System.Drawing.Graphics g)
		{
			m_Pen.Color = this.m_Grid.PenColor;
			m_Pen.Width = this.m_Grid.PenWidth;
			m_Pen.DashStyle = this.m_Grid.DashStyle;
			//Draw horizontal gridlines
			for(double y = this.m_YMin; y <= this.m_YMax; y += this.m_YAxisMajorScaleIncrements)
				g.DrawLine(this.m_Pen, UserToScreenX(this.m_XMin), UserToScreenY(y), UserToScreenX(this.m_XMax), UserToScreenY(y));

		}

		/// <summary>
		/// The X axis sits at y = 0 when YMin is negative, otherwise at YMin. The Y axis likewise
		/// sits at x = 0 or at XMin, so mixed-sign ranges get axes crossing at the origin.
		/// </summary>
		private void DrawXYAxis(System.Drawing.Graphics g)
		{
			m_Pen.Color = Color.Black;
			m_Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			m_Pen.Width = 1.0f;
			int startXPixel;
			int startYPixel;
			//Determine if the YMin or 0 should used as starting scale axis
			if (this.m_YMin <0 )  //negitive value draw xaxis at zero
			{startYPixel = UserToScreenY(0);}
			else
			{startYPixel  = UserToScreenY(this.m_YMin);}
        
			//Determine if the XMin or 0 should used as starting scale axis
			if (this.m_XMin < 0) //negitive value draw yaxis at zero
			{startXPixel = UserToScreenX(0);}             
			else //positive value draw yaxis @ XMin
			{startXPixel = UserToScreenX(this.m_XMin);}
			//draw xaxis
			g.DrawLine(this.m_Pen, UserToScreenX(this.m_XMin), startYPixel, UserToScreenX(this.m_XMax), startYPixel);
			//draw yaxis
			g.DrawLine(this.m_Pen, startXPixel, UserToScreenY(this.m_YMin), startXPixel, UserToScreenY(this.m_YMax));
		}

		/// <summary>
		/// Minor ticks are 2 pixels tall above the X axis; major ticks cross it 5 pixels each way
		/// and carry their value centered beneath.
		/// </summary>
		private void DrawXAxisScale(System.Drawing.Graphics g)
		{
			int scaleBig = 2;

			//Set up for drawing x axis
			m_Pen.Color = Color.Black;
			m_Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			m_Pen.Width = 1.0f;

			//Determine if the YMin or 0 should used as starting scale axis
			int startYPixel;
			if (this.m_YMin <0 )  //negitive value draw xaxis at zero
			{startYPixel = UserToScreenY(0);}
			else
			{startYPixel  = UserToScreenY(this.m_YMin);}
			
			//draw x axis scale			

			for(double x = this.m_XMin; x <= this.m_XMax; x += this.m_XAxisMinorScaleIncrements) 
				g.DrawLine(this.m_Pen, UserToScreenX(x), startYPixel - scaleBig, UserToScreenX(x), startYPixel); //start from xaxis and go up
		
			//Make x axis scale big
			scaleBig = 5;
			for(double x = this.m_XMin; x <= this.m_XMax; x += this.m_XAxisMajorScaleIncrements)
			{
				g.DrawLine(this.m_Pen, UserToScreenX(x), startYPixel - scaleBig, UserToScreenX(x), startYPixel + scaleBig);
				g.DrawString(x.ToString(), this.Font, this.m_BrushBlack, UserToScreenX(x)-(g.MeasureString(x.ToString(),this.Font).Width/2), startYPixel + scaleBig/2 +1 );
			}
		}
		
		private void DrawYAxisScale(System.Drawing.Graphics g)
		{
			//Set up for drawing y axis
			m_Pen.Color = Color.Black;
			m_Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			m_Pen.Width = 1.0f;

			//Determine if the XMin or 0 should used as starting scale axis
			int startXPixel;
			if (this.m_XMin < 0 )  //negitive value draw yaxis at zero
			{startXPixel = UserToScreenX(0);}
			else
			{startXPixel  = UserToScreenX(this.m_XMin);}

			//make y axis scale big
			int scaleBig = 5;
			// Each major tick extends 5 pixels left of the Y axis, and its value is right-aligned
			// against the tick's outer end and vertically centered on it.
			for(double y = this.m_YMin; y <= this.m_YMax; y+= this.m_YAxisMajorScaleIncrements)
			{
				g.DrawLine(this.m_Pen, startXPixel- scaleBig, UserToScreenY(y), startXPixel, UserToScreenY(y));
				g.DrawString(y.ToString(), this.Font, this.m_BrushBlack, startXPixel-(g.MeasureString(y.ToString(),this.Font).Width + scaleBig), UserToScreenY(y) - g.MeasureString(y.ToString(),this.Font).Height/2);
			}
		}

		/// <summary>
		/// Centered across the whole control, 1.5 text heights above the YMax line; the Y caption's
		/// height serves as the line height.
		/// </summary>
		private void DrawHeader(System.Drawing.Graphics g)
		{
			if (!m_ShowHeader) return;
			//Draw Chart Header above the Y max value
			g.DrawString(this.m_Header, this.Font, this.m_BrushBlack, ClientRectangle.Right/2-(g.MeasureString(m_Header,this.Font).Width/2), (float)(UserToScreenY(YMax) - g.MeasureString(m_YAxisLabel,this.Font).Height*1.5));  
		}

		private void DrawXAxisLabel(System.Drawing.Graphics g)
		{
			//Draw XAxisLabel
			if (!m_ShowXAxisLabel) return;
			// Centered horizontally and flush with the control's bottom edge.
			g.DrawString(this.XAxisLabel, this.Font, this.m_BrushBlack, ClientRectangle.Right/2-(g.MeasureString(m_XAxisLabel,this.Font).Width/2), ClientRectangle.Bottom-g.MeasureString(m_XAxisLabel,this.Font).Height);
		}

		/// <summary>
		/// Centered on the XMin edge at the same height as the header.
		/// </summary>
		private void DrawYAxisLabel(System.Drawing.Graphics g)
		{
			if (!m_ShowYAxisLabel) return;
			//Draw YAxis Label
			g.DrawString(this.YAxisLabel, this.Font, this.m_BrushBlack, UserToScreenX(this.XMin) - g.MeasureString(m_YAxisLabel,this.Font).Width/2, (float)(UserToScreenY(this.YMax) - g.MeasureString(m_YAxisLabel,this.Font).Height*1.5));
		}

		List<Bar> m_Bars;
		private void DrawBars(System.Drawing.Graphics g)
		{
			// Any exception while drawing bars is logged and ends the bar pass instead of leaving
			// the paint handler.
			try
			{
				if (Bars.Count < 1)
					return;
				// Bar i starts at x = (int)XMin + i, matching the one-unit slots that auto-scaling
				// creates by setting X to 0..count.
				int step = (int)m_XMin;

				Rectangle r = new Rectangle();

				foreach (Bar b in Bars)
				{
					// Width is not set here, so the pen keeps the 1-pixel width left by the Y
					// scale step.
					m_Pen.Color = b.EndColor;
					m_Pen.DashStyle = b.DashStyle;
					// Each bar gets an equal share of the plot width minus a 2-pixel gap; 360 plot
					// pixels and 3 bars give 118 pixels each.
					b.Width = ( UserToScreenX(XMax) - UserToScreenX(XMin))/Bars.Count;
					b.Width -= m_MinSpacing;
					int x1 = UserToScreenX(step);
					int y1 = UserToScreenY(b.Value);
					int wd = (int)b.Width;
					// Height is measured from the YMin baseline, so bars rise from the bottom edge
					// rather than from zero.
					int ht = UserToScreenY(m_YMin) - UserToScreenY(b.Value);
					
					// Only positive values get a rectangle and value text; zero or negative ones
					// show at most their name.
					if (b.Value > 0)
					{
						r = new Rectangle(x1,y1,wd,ht);
						g.DrawRectangle(this.m_Pen, r );
						// The fill has its own handler, so a failure is logged and the value and
						// name text are still drawn.
						try
						{	g.FillRectangle (GdiProxy.DarkGrayBrush, r); }
						catch (Exception e) {Logging.Log.Exception(e);}
						if (b.ValueShow) 
						{
							Size sz = DRAVEVIO.Robotics.Paint.Drawing.Drawing.MeasureStringEx(g, b.Value.ToString(), this.Font, r);
							// Value text is centered over the bar and sits directly above its top
							// edge.
							g.DrawString (b.Value.ToString(), this.Font, GdiProxy.BlackBrush, (float)(r.X +(r.Width - sz.Width)/2), (float)(r.Y - sz.Height));
						}
					}

					if (b.NameShow) 
					{
						Size sz = DRAVEVIO.Robotics.Paint.Drawing.Drawing.MeasureStringEx(g, b.Name, this.Font, r);
						// Names are drawn at the screen row of y = 0, which is just under the
						// baseline when YMin is zero.
						g.DrawString (b.Name, Font, GdiProxy.BlackBrush, (float)(UserToScreenX(step) + wd/2 - sz.Width/2) , (float)UserToScreenY(0));
					}
					step++;
				}
			}
			catch (Exception e) { Logging.Log.Exception(e);}
		}

		/// <summary>
		/// X runs from 0 to the bar count, and Y spans the smallest to largest value. Values 1, 4
		/// and 9 give X 0..3 with step 1, and Y 1..9, which the picker turns into 0..10 with step
		/// 2.
		/// </summary>
		private void UpdateXYMinMax()
        {
            if ( !m_AutoScale )
                return;
            if ( this.Bars.Count == 0 )
                return;

            double ymax = double.MinValue, ymin=double.MaxValue;

            foreach (Bar b in Bars)
            {
                if (b.Value > ymax) ymax = b.Value;
                if (b.Value < ymin) ymin = b.Value;
            }
            m_XMax = Bars.Count;
            m_XMin = 0;
            m_YMax = ymax;
            m_YMin = ymin;
            PickScaleX();
            PickScaleY();
        }
		#region Pick Scale
        //===========================================================================
		protected double CalcBoundedStepSize(double range, double maxSteps)
        {
            // First, normalize order of magnitude to 1.
            double stepsize = range/maxSteps;
            // Rounds the raw step range/maxSteps up to 1, 2, 5 or 10 times its power of ten, so
            // the step count never exceeds maxSteps. Range 7 over 5 steps gives 1.4, a ceiling
            // ratio of 2, and a step of 2.
            double oomstep = Math.Floor(Math.Log10(stepsize)); // order of magnitude step
            double min = Math.Pow(10,oomstep);	// minimum normal step size for our range on a log10 scale
            double ratio = Math.Ceiling(stepsize/min);
            if (ratio > 5)
                ratio = 10.0;
            else if (ratio > 2)
                ratio = 5.0;
            else if (ratio > 1)
                ratio = 2.0;
            return ratio*min;
        }

	/// <summary>
	/// Floored modulo whose result takes the sign of y, unlike the % operator. MyMod(-3, 2) = 2 *
	/// (-1.5 - -2) = 1, so subtracting it snaps -3 down to -4. A zero divisor returns 0.
	/// </summary>
	protected double MyMod(double x, double y)
    {
        if (y == 0)
            return 0;
        double z = x/y;
        return y*(z-Math.Floor(z));
    }

		/// <summary>
		/// Rounds the leading digit to nearest before promoting it to 1, 2, 5 or 10, so the step
		/// count can exceed targetSteps. Range 13 over 5 gives 2.6, digit (int)3.1 = 3, promoted to
		/// 5. Range 0.37 gives 0.074, power 0.01, digit 7, promoted to 10, so the step is 0.1.
		/// </summary>
		protected static double CalcStepSize(double range, double targetSteps)
		{
			// Calculate an initial guess at step size
			double temp_step = range/targetSteps;
			
			// Get the magnitude of the step size
			double mag = Math.Floor(Math.Log10(temp_step));
			double magPow = Math.Pow(10,mag);
			
			// Calculate most significant digit of the new step size
			double mag_msd = (int)(temp_step/magPow + 0.5);
			
			// promote the MSD to either 1, 2, or 5
			if (mag_msd > 5.0)
				mag_msd = 10.0;
			else if (mag_msd > 2.0)
				mag_msd = 5.0;
			else if (mag_msd > 1.0)
				mag_msd = 2.0;
			return mag_msd*magPow;
		}
		private void PickScaleX()
        {
            // A zero range is widened by 20% of each bound's magnitude, or by 0.2 where a bound
            // is zero; 5..5 becomes 4..6. An inverted range is kept as set until the other bound
            // follows.
            if (m_XMax < m_XMin)
                return;
            const double Epsilon = 1e-30;
            // Ensure that there is a reasonable amount of data spread
            if (m_XMax - m_XMin < Epsilon)
            {
                // data too small
                m_XMax += .2 * (m_XMax == 0.0 ? 1 : Math.Abs(m_XMax));
                m_XMin -= .2 * (m_XMin == 0.0 ? 1 : Math.Abs(m_XMin));
            }
            if (m_XMin > 0 && (m_XMin / (m_XMax-m_XMin)) < Default.ZeroLever)
                m_XMin = 0;
            if (m_XMax < 0 && Math.Abs(m_XMax / (m_XMax-m_XMin)) < Default.ZeroLever)
                m_XMax = 0;

            // Calculate grid spacing
            double targetSteps = Default.TargetXSteps;
            m_XAxisMajorScaleIncrements = CalcStepSize(m_XMax - m_XMin, targetSteps); //targetSteps = 5 default
            // Major 1 over 2 gives a raw step of 0.5, digit (int)5.5 = 5, so the minor increment
            // is 0.5.
            m_XAxisMinorScaleIncrements = CalcStepSize(m_XAxisMajorScaleIncrements, Default.TargetMinorXSteps);

            // Align Left Line On a step
            m_XMin -= MyMod(m_XMin, m_XAxisMajorScaleIncrements);
            // Align Right Line On a step
            m_XMax = MyMod(m_XMax, m_XAxisMajorScaleIncrements) == 0 ?
                m_XMax :
                m_XMax + m_XAxisMajorScaleIncrements - MyMod(m_XMax, m_XAxisMajorScaleIncrements);
            // The bounds were just snapped outward to multiples of the major step, so the delta
            // must be recomputed here for the coordinate mapping to match.
            m_XDelta = m_XMax - m_XMin;
        }
        //===========================================================================
		private void PickScaleY()
        {
            // Same rules as PickScaleX applied to Y. Bounds 3..17 keep 3, since 3/14 > 0.25; the
            // step 14/5 = 2.8 rounds to 5; 3 snaps down to 0 and 17 up to 20.
            if (m_YMax < m_YMin)
                return;
            const double Epsilon = 1e-30;
            // Ensure that there is a reasonable amount of data spread
            if (m_YMax - m_YMin < Epsilon)
            {
                // data too small
                m_YMax += .2 * (m_YMax == 0.0 ? 1 : Math.Abs(m_YMax));
                m_YMin -= .2 * (m_YMin == 0.0 ? 1 : Math.Abs(m_YMin));
            }
            if (m_YMin > 0 && (m_YMin / (m_YMax-m_YMin)) < Default.ZeroLever)
                m_YMin = 0;
            if (m_YMax < 0 && Math.Abs(m_YMax / (m_YMax-m_YMin)) < Default.ZeroLever)
                m_YMax = 0;

            // Calculate grid spacing
            double targetSteps = Default.TargetYSteps;
            m_YAxisMajorScaleIncrements = CalcStepSize(m_YMax - m_YMin, targetSteps);
            m_YAxisMinorScaleIncrements = CalcStepSize(m_YAxisMajorScaleIncrements, Default.TargetMinorYSteps);

            // Align bottom Line On a step
            m_YMin -= MyMod(m_YMin, m_YAxisMajorScaleIncrements);
            // Align top Line On a step
            m_YMax = MyMod(m_YMax, m_YAxisMajorScaleIncrements) == 0 ?
                m_YMax :
                m_YMax + m_YAxisMajorScaleIncrements - MyMod(m_YMax, m_YAxisMajorScaleIncrements);
            m_YDelta = m_YMax - m_YMin;
        }
		#endregion
		#region HelpfulTranslationFunctions
		// Transform from user coordinates into screen coordinates
		private int UserToScreenX(double x)
		{
			// Linear map placing XMin at the left margin and XMax at Width minus Spacing. With
			// Width 440, Spacing 40 and X 0..3, x = 1 maps to 1 * 360 / 3 + 40 = 160.
			return (int)((x - m_XMin) * (Width - 2.0*m_Spacing ) / m_XDelta + m_Spacing);
		}

		private int UserToScreenY(double y)
		{
			// Inverted because screen rows grow downward: YMax lands at Spacing and YMin at Height
			// minus Spacing. With Height 240, Spacing 40 and Y 0..10, y = 4 maps to 160 * 0.6 + 40
			// = 136.
			return (int)((Height - 2.0*m_Spacing ) * (1.0 - (y - m_YMin) / m_YDelta) + m_Spacing);
		}
		#endregion
    }
}
