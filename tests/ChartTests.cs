/*
 * Checks both chart controls by painting them to bitmaps and testing pixel colours at spots
 * computed from each axis mapping. Curves and bars are placed at known values, so a band edge or
 * bar maps to an exact pixel row or column. One theory uses reflection to set the X or Y bounds in
 * both orders on either chart, to test how the scale picker adjusts them. A final test places the
 * charts between two buttons on a shown form and checks that tabbing skips them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Charts;
using Xunit;
using ChartPoint = DRAVEVIO.Robotics.Paint.TPU.Controls.Charts.Point;

namespace Charts.Tests
{
    public class ChartTests
    {
        #region Helpers

        // paints the control as a form does: DrawToBitmap goes through OnPaint and DoDrawGraphics
        private static Bitmap Paint(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            // Renders the whole control, from the origin to its full size, into a bitmap of the
            // same size.
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        private static int Count(Bitmap bitmap, Rectangle area, Func<Color, bool> match)
        {
            int count = 0;
            // The area is clamped to the bitmap, and Right and Bottom are exclusive. So
            // Rectangle(219, 219, 2, 2) covers exactly four pixels, x 219..220 by y 219..220.
            for (int x = Math.Max(area.Left, 0); x < Math.Min(area.Right, bitmap.Width); x++)
            {
                for (int y = Math.Max(area.Top, 0); y < Math.Min(area.Bottom, bitmap.Height); y++)
                {
                    if (match(bitmap.GetPixel(x, y)))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        // text is drawn antialiased, so its pixels are only near the brush's colour
        private static Func<Color, bool> Is(Color color)
        {
            // The three channel differences are summed and compared to 60. For example, (230, 20,
            // 10) against Red (255, 0, 0) gives 25 + 20 + 10 = 55, so it matches.
            return c => Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60;
        }

        private static bool Dark(Color c)
        {
            // A pixel counts as dark only if all three channels are below 110. Black text and its
            // darker antialiased edge pass, while the DarkGray bar fill (169, 169, 169) does not.
            return c.R < 110 && c.G < 110 && c.B < 110;
        }

        /// <summary>
        /// Eleven points at x = 0..10, so the curve spans the whole X range of Chart.
        /// </summary>
        private static IPSCurve Flat(double y)
        {
            IPSCurve curve = new IPSCurve();
            for (int x = 0; x <= 10; x++)
            {
                curve.Points.Add(new ChartPoint(x, y));
            }
            return curve;
        }

        // 440 x 440 with the default Spacing of 40: X 0..10 maps to 40..400, Y 0..yMax to 400..40
        private static ChartXY Chart(double yMax)
        {
            ChartXY chart = new ChartXY();
            chart.Size = new Size(440, 440);
            chart.XMax = 10;
            chart.YMax = yMax;
            return chart;
        }

        #endregion

        [Fact]
        public void ChartXYDrawsEnabledCurvesWithLegendMarkersAxesAndCaptions()
        {
            ChartXY chart = Chart(10);
            IPSCurve rising = new IPSCurve();
            rising.Name = "Rising";
            rising.Color = Color.Red;
            rising.Points.Add(new ChartPoint(0, 0));
            rising.Points.Add(new ChartPoint(5, 5));
            rising.Points.Add(new ChartPoint(10, 10));
            rising.Plot.Enable = true;
            rising.Plot.Color = Color.Lime;
            rising.Plot.Size = 6;
            IPSCurve hidden = Flat(5);
            hidden.Color = Color.Blue;
            hidden.Enable = false;

            // AddCurve returns each curve's index in the order it was added.
            Assert.Equal(0, chart.AddCurve(rising));
            Assert.Equal(1, chart.AddCurve(hidden));
            Bitmap bitmap = Paint(chart);

            // Y 0..10 gives 36 pixels a unit, so (2.5, 2.5) lands at x 40 + 90 = 130 and y 400 -
            // 90 = 310, the centre of this 5 x 5 area. The marker at (5, 5) lands at (220, 220).
            Assert.True(Count(bitmap, new Rectangle(128, 308, 5, 5), Is(Color.Red)) > 0);    // line at (2.5, 2.5)
            Assert.True(Count(bitmap, new Rectangle(219, 219, 2, 2), Is(Color.Lime)) == 4);  // marker at (5, 5)
            Assert.True(Count(bitmap, new Rectangle(65, 40, 60, 16), Is(Color.Red)) > 10);   // legend name
            // The disabled blue curve must leave no blue pixel anywhere, not even in the legend.
            Assert.Equal(0, Count(bitmap, new Rectangle(0, 0, 440, 440), Is(Color.Blue)));
            // Row 400 is Y = 0 and column 40 is X = 0, so these pixels lie on the axes.
            Assert.True(Is(Color.Black)(bitmap.GetPixel(300, 400)));                          // x-axis
            Assert.True(Is(Color.Black)(bitmap.GetPixel(40, 300)));                           // y-axis
            Assert.True(Count(bitmap, new Rectangle(30, 404, 20, 14), Dark) > 0);             // scale "0"
            Assert.True(Count(bitmap, new Rectangle(190, 10, 60, 30), Dark) > 10);            // header
            Assert.True(Count(bitmap, new Rectangle(190, 420, 60, 20), Dark) > 10);           // x caption
            Assert.True(Count(bitmap, new Rectangle(15, 10, 50, 30), Dark) > 10);             // y caption

            // curves just added, empty with bands or of one point, do not stop the paint
            IPSCurve empty = new IPSCurve();
            empty.AbsLimit.Enable = empty.RelLimit.Enable = empty.WarnLimit.Enable = true;
            chart.AddCurve(empty);
            IPSCurve single = new IPSCurve();
            single.Points.Add(new ChartPoint(8, 2));
            chart.AddCurve(single);
            bitmap = Paint(chart);
            // The same four marker pixels must still be lime after the extra curves are added.
            Assert.True(Count(bitmap, new Rectangle(219, 219, 2, 2), Is(Color.Lime)) == 4);
        }

        [Fact]
        public void ChartXYFillsAndOutlinesTheToleranceBands()
        {
            // Y 0..100 maps to 400..40, 3.6 pixels a unit; the curve lies at 50 (row 220)
            ChartXY chart = Chart(100);
            IPSCurve curve = Flat(50);
            curve.AbsLimit.Enable = true;
            curve.AbsLimit.Value = 25;       // 25..75
            curve.AbsLimit.Color = Color.Orange;
            curve.AbsLimit.OutlineColor = Color.Red;
            curve.RelLimit.Enable = true;    // 30 % of 50: 35..65
            curve.RelLimit.Color = Color.LightGreen;
            curve.RelLimit.OutlineColor = Color.Blue;
            curve.WarnLimit.Enable = true;
            curve.WarnLimit.Value = 30;      // 30 % of the wider band, the absolute one: 42.5..57.5
            curve.WarnLimit.Color = Color.Pink;
            curve.WarnLimit.OutlineColor = Color.Magenta;
            // Solid outlines make sure the single sampled column 220 cannot fall into a gap
            // between dashes.
            curve.AbsLimit.DashStyle = curve.RelLimit.DashStyle = curve.WarnLimit.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chart.AddCurve(curve);
            Bitmap bitmap = Paint(chart);

            // Row 148 is 400 - 70 x 3.6. The fills must overlap with narrower bands drawn over
            // wider ones: 70 lies only in the absolute band, 62 (row 177) lies in the absolute and
            // relative bands, and 55.6 (row 200) lies in all three and shows pink.
            Assert.True(Is(Color.Orange)(bitmap.GetPixel(220, 148)));       // 70
            Assert.True(Is(Color.LightGreen)(bitmap.GetPixel(220, 177)));   // 62
            Assert.True(Is(Color.Pink)(bitmap.GetPixel(220, 200)));         // 55.6, outside 30 % of the relative band
            Assert.True(Is(Color.Pink)(bitmap.GetPixel(220, 238)));         // 45
            // The outline rows are 130 for 75, 310 for 25, 166 for 65 and 193 for 57.5, each at
            // the centre of its five-pixel search strip.
            Assert.True(Count(bitmap, new Rectangle(220, 128, 1, 5), Is(Color.Red)) > 0);      // 75
            Assert.True(Count(bitmap, new Rectangle(220, 308, 1, 5), Is(Color.Red)) > 0);      // 25
            Assert.True(Count(bitmap, new Rectangle(220, 164, 1, 5), Is(Color.Blue)) > 0);     // 65
            Assert.True(Count(bitmap, new Rectangle(220, 191, 1, 5), Is(Color.Magenta)) > 0);  // 57.5

            // a later curve with bands leaves the first curve's outlines in place
            IPSCurve low = Flat(10);
            low.AbsLimit.Enable = low.RelLimit.Enable = low.WarnLimit.Enable = true;
            chart.AddCurve(low);
            bitmap = Paint(chart);
            // These are the same strips as above, now after the low curve and its bands have been
            // painted too.
            Assert.True(Count(bitmap, new Rectangle(220, 128, 1, 5), Is(Color.Red)) > 0);
            Assert.True(Count(bitmap, new Rectangle(220, 164, 1, 5), Is(Color.Blue)) > 0);
            Assert.True(Count(bitmap, new Rectangle(220, 191, 1, 5), Is(Color.Magenta)) > 0);
        }

        [Fact]
        public void WarnLimitFollowsTheCurveWhenItIsTheOnlyBand()
        {
            ChartXY chart = Chart(100);
            IPSCurve curve = Flat(50);
            curve.AbsLimit.Value = 20;
            curve.WarnLimit.Enable = true;
            curve.WarnLimit.Color = Color.Pink;
            chart.AddCurve(curve);
            // The first paint happens with the curve at 50. The second paint must follow the new
            // points, because row 238 (value 45) would lie inside a band around 50 but not inside
            // one around 30.
            Paint(chart);

            curve.Points = Flat(30).Points;  // now 20..40
            Bitmap bitmap = Paint(chart);

            // Row 310 is 400 - 25 x 3.6.
            Assert.True(Is(Color.Pink)(bitmap.GetPixel(220, 310)));    // 25
            Assert.False(Is(Color.Pink)(bitmap.GetPixel(220, 238)));   // 45
        }

        [Fact]
        public void ChartXYScalesToTheCurves()
        {
            ChartXY chart = new ChartXY();
            chart.Size = new Size(440, 440);
            IPSCurve curve = new IPSCurve();
            curve.Points.Add(new ChartPoint(1, 3));
            curve.Points.Add(new ChartPoint(9, 17));
            chart.AddCurve(curve);
            chart.AutoScale = true;
            Paint(chart);
            // The data spans X 1..9 and Y 3..17. Each minimum is pulled to 0, and each maximum is
            // snapped up to 10 and 20.
            Assert.Equal(new[] { 0.0, 10.0, 0.0, 20.0 }, new[] { chart.XMin, chart.XMax, chart.YMin, chart.YMax });
        }

        // bounds set by hand, on either chart
        [Theory]
        [InlineData(false, "X")]
        [InlineData(false, "Y")]
        [InlineData(true, "X")]
        [InlineData(true, "Y")]
        public void ScalePickerWidensPullsToZeroAndSnaps(bool column, string axis)
        {
            // Each call sets the two bounds in the order given, so a case with the maximum first
            // can end differently from one with the minimum first.
            Assert.Equal(new[] { 4.0, 6.0 }, Pick(column, axis, "Max", 5, "Min", 5));        // empty range widened by 20 %
            Assert.Equal(new[] { 0.0, 10.0 }, Pick(column, axis, "Max", 9, "Min", 1));       // 1 pulled to 0, 9 snapped to 10
            Assert.Equal(new[] { -10.0, 0.0 }, Pick(column, axis, "Min", -9, "Max", -1));    // -1 pulled to 0
            Assert.Equal(new[] { -16.0, -2.0 }, Pick(column, axis, "Min", -13, "Max", -3));  // step 2, snapped outward
            Assert.Equal(new[] { -10.0, -5.0 }, Pick(column, axis, "Max", -5, "Min", -10));  // below 0..1, maximum first: inverted until Min is set
        }

        private static double[] Pick(bool column, string axis, string first, double a, string second, double b)
        {
            Control control = column ? (Control)new ColumnXY() : new ChartXY();
            Type type = control.GetType();
            // Property names are built from the axis and bound, such as "XMax" or "YMin", so one
            // helper covers both axes on either control type.
            type.GetProperty(axis + first).SetValue(control, a, null);
            type.GetProperty(axis + second).SetValue(control, b, null);
            return new[] { (double)type.GetProperty(axis + "Min").GetValue(control, null), (double)type.GetProperty(axis + "Max").GetValue(control, null) };
        }

        // 440 x 300: X 0..3 maps to 40..400 (120 pixels a bar), Y 0..10 to 260..40 (22 pixels a unit)
        private static ColumnXY Columns(params double[] values)
        {
            ColumnXY column = new ColumnXY();
            column.Size = new Size(440, 300);
            column.AutoScale = true;
            foreach (double value in values)
            {
                // Each bar is named from its value, for example "N4", so each name is drawn as
                // text under its bar.
                Bar bar = new Bar("N" + value, value);
                bar.EndColor = Color.Blue;
                column.Bars.Add(bar);
            }
            return column;
        }

        [Fact]
        public void ColumnXYDrawsBarsWithValuesAndNames()
        {
            Bitmap bitmap = Paint(Columns(0, 4, 9));

            Assert.True(Is(Color.DarkGray)(bitmap.GetPixel(220, 220)));              // bar 4: 160..278 x 172..260
            Assert.True(Is(Color.Blue)(bitmap.GetPixel(278, 220)));                  // its outline
            Assert.True(Count(bitmap, new Rectangle(200, 152, 40, 20), Dark) > 0);   // its value above
            Assert.True(Count(bitmap, new Rectangle(200, 261, 40, 20), Dark) > 0);   // its name below
            // A bar of value 0 has no height, so the fill colour must not appear just above the
            // axis in its slot, x 40..160.
            Assert.False(Is(Color.DarkGray)(bitmap.GetPixel(100, 250)));             // bar 0 is not filled
            Assert.True(Count(bitmap, new Rectangle(90, 261, 20, 20), Dark) > 0);    // but its name is centred in its slot
        }

        [Fact]
        public void ColumnXYScalesToTheBarsAndKeepsItsBoundsWithoutBars()
        {
            ColumnXY column = Columns(1, 4, 9);
            Paint(column);
            // Three bars give X 0..3. The values 1..9 give Y 0..10, with 1 pulled to 0 and 9
            // snapped to 10.
            Assert.Equal(new[] { 0.0, 3.0, 0.0, 10.0 }, new[] { column.XMin, column.XMax, column.YMin, column.YMax });

            column = Columns();
            column.YMax = 20;
            Paint(column);
            // With no bars, X falls back to 0..1 and the hand-set YMax of 20 is kept.
            Assert.Equal(new[] { 0.0, 1.0, 0.0, 20.0 }, new[] { column.XMin, column.XMax, column.YMin, column.YMax });
        }

        [Fact]
        public void ChartsAreNotSelectable()
        {
            using (Form form = new Form())
            {
                Button first = new Button();
                ChartXY chart = new ChartXY();
                ColumnXY column = new ColumnXY();
                Button last = new Button();
                form.Controls.AddRange(new Control[] { first, chart, column, last });
                // Showing the form creates each control, so every control's create step has run
                // before CanSelect is read.
                form.Show();

                Assert.False(chart.CanSelect);
                Assert.False(column.CanSelect);
                form.ActiveControl = first;
                // Moves forward from the first button through tab stops, without wrapping. Landing
                // on the last button shows that both charts were passed over.
                form.SelectNextControl(first, true, true, true, false);
                Assert.Same(last, form.ActiveControl);
            }
        }
    }
}
