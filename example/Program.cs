/*
 * Builds a window holding a thickness line chart and a paint-use bar chart side by side, then runs
 * it. The curve takes ten thickness readings spaced 50 mm apart, with absolute, relative and
 * warning bands and point markers switched on. The bar chart has four robots, one of them at zero.
 * Both charts scale to their own data, and the form's client area is sized to fit them edge to
 * edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Charts;

namespace Example
{
    // A host window with one chart of each kind: paint thickness along a stroke with its
    // tolerance bands, and paint use per robot.
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment, which this attribute
        /// requests for Main.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            ChartXY chart = new ChartXY();
            chart.Bounds = new Rectangle(0, 0, 500, 400);
            chart.Header = "Paint thickness";
            chart.XAxisLabel = "Position [mm]";
            chart.YAxisLabel = "Thickness [um]";
            IPSCurve curve = new IPSCurve();
            curve.Name = "Stroke 1";
            double[] thickness = { 42, 47, 51, 55, 58, 60, 58, 54, 50, 46 };
            for (int i = 0; i < thickness.Length; i++)
            {
                // The full name is needed because System.Drawing also defines Point, so a bare
                // Point would be ambiguous. For example, i = 3 gives the point (150, 55).
                curve.Points.Add(new DRAVEVIO.Robotics.Paint.TPU.Controls.Charts.Point(i * 50, thickness[i]));
            }
            curve.AbsLimit.Value = 4;
            curve.AbsLimit.Enable = true;
            curve.RelLimit.Value = 10;
            curve.RelLimit.Enable = true;
            curve.WarnLimit.Enable = true;
            curve.Plot.Enable = true;
            chart.AddCurve(curve);
            chart.AutoScale = true;

            ColumnXY column = new ColumnXY();
            column.Bounds = new Rectangle(500, 0, 400, 400);
            column.Header = "Paint use";
            column.XAxisLabel = "Robot";
            column.YAxisLabel = "Litres";
            column.Bars.Add(new Bar("R1", 3.5));
            column.Bars.Add(new Bar("R2", 0));
            column.Bars.Add(new Bar("R3", 5.2));
            column.Bars.Add(new Bar("R4", 2.1));
            column.AutoScale = true;

            Form form = new Form();
            form.Text = "Charts";
            // The width 900 is 500 for the line chart plus 400 for the bar chart, which starts at
            // x = 500.
            form.ClientSize = new Size(900, 400);
            form.Controls.Add(chart);
            form.Controls.Add(column);
            // Blocks until the form is closed.
            Application.Run(form);
        }
    }
}
