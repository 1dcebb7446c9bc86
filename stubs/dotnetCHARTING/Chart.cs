// Stand-in for the commercial dotnetCHARTING.WinForms package, which no registry serves: a chart
// control that scales every series to its plot area and joins each series' points with lines.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace dotnetCHARTING.WinForms
{
    public class Chart : Control
    {
        // Lines of a series with no colour of its own take these, in turn.
        private static readonly Color[] Palette = { Color.DeepSkyBlue, Color.Orange, Color.Violet, Color.Red };
        private const int PlotMargin = 50;

        // Where each element was drawn at the last paint, for the tool tips.
        private readonly List<KeyValuePair<PointF, Element>> drawn = new List<KeyValuePair<PointF, Element>>();
        private readonly ToolTip tip = new ToolTip();
        private Element tipElement;

        public string Application;
        public ChartType Type;
        public string Title;
        public ChartArea ChartArea = new ChartArea();
        public SeriesCollection SeriesCollection = new SeriesCollection();

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            SeriesCollection.Changed += (sender, e) => Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            drawn.Clear();
            Rectangle plot = new Rectangle(PlotMargin, PlotMargin / 2 + Font.Height, Width - 2 * PlotMargin, Height - 2 * PlotMargin - Font.Height);
            if (plot.Width <= 0 || plot.Height <= 0)
                return;

            double xMin = double.MaxValue, xMax = double.MinValue, yMin = double.MaxValue, yMax = double.MinValue;
            foreach (Series s in SeriesCollection)
            {
                foreach (Element el in s.Elements)
                {
                    xMin = Math.Min(xMin, el.XValue);
                    xMax = Math.Max(xMax, el.XValue);
                    yMin = Math.Min(yMin, el.YValue);
                    yMax = Math.Max(yMax, el.YValue);
                }
            }
            bool empty = xMin > xMax;
            if (empty)
            {
                xMin = yMin = 0;
                xMax = yMax = 1;
            }
            if (xMax == xMin) { xMin -= 1; xMax += 1; }
            if (yMax == yMin) { yMin -= 1; yMax += 1; }

            using (Brush plotBack = new SolidBrush(Color.FromArgb(48, 48, 64)))
                g.FillRectangle(plotBack, plot);
            g.DrawRectangle(Pens.Black, plot);
            // The points keep clear of the frame.
            plot.Inflate(-6, -6);

            StringFormat centre = new StringFormat { Alignment = StringAlignment.Center };
            using (Font bold = new Font(Font, FontStyle.Bold))
                g.DrawString(Title ?? "", bold, Brushes.Black, Width / 2f, 4, centre);
            g.DrawString(ChartArea.XAxis.Label.Text ?? "", Font, Brushes.Black, plot.Left + plot.Width / 2f, plot.Bottom + Font.Height + 10, centre);
            g.DrawString(ChartArea.YAxis.Label.Text ?? "", Font, Brushes.Black, 4, plot.Top - 6 - 2 * Font.Height);
            if (!empty)
            {
                g.DrawString(Format(xMin), Font, Brushes.Black, plot.Left, plot.Bottom + 8, centre);
                g.DrawString(Format(xMax), Font, Brushes.Black, plot.Right, plot.Bottom + 8, centre);
                StringFormat right = new StringFormat { Alignment = StringAlignment.Far };
                g.DrawString(Format(yMax), Font, Brushes.Black, plot.Left - 8, plot.Top - Font.Height / 2, right);
                g.DrawString(Format(yMin), Font, Brushes.Black, plot.Left - 8, plot.Bottom - Font.Height / 2, right);
            }

            for (int i = 0; i < SeriesCollection.Count; i++)
            {
                List<PointF> points = new List<PointF>();
                foreach (Element el in SeriesCollection[i].Elements)
                {
                    PointF p = new PointF(
                        plot.Left + (float)((el.XValue - xMin) / (xMax - xMin) * plot.Width),
                        plot.Bottom - (float)((el.YValue - yMin) / (yMax - yMin) * plot.Height));
                    points.Add(p);
                    drawn.Add(new KeyValuePair<PointF, Element>(p, el));
                }
                using (Pen pen = new Pen(ColourOf(i), 2))
                {
                    if (points.Count > 1)
                        g.DrawLines(pen, points.ToArray());
                    foreach (PointF p in points)
                        g.DrawRectangle(pen, p.X - 2, p.Y - 2, 4, 4);
                }
            }

            if (ChartArea.LegendBox.Visible)
            {
                float y = plot.Top + 4;
                for (int i = 0; i < SeriesCollection.Count; i++)
                {
                    using (Brush b = new SolidBrush(ColourOf(i)))
                    {
                        g.FillRectangle(b, plot.Right - 110, y + 3, 10, 10);
                        g.DrawString(SeriesCollection[i].Name ?? "", Font, b, plot.Right - 96, y);
                    }
                    y += Font.Height + 2;
                }
            }
        }

        private Color ColourOf(int series)
        {
            Color colour = SeriesCollection[series].DefaultElement.Color;
            return colour.IsEmpty ? Palette[series % Palette.Length] : colour;
        }

        private static string Format(double v)
        {
            return Math.Round(v, 2).ToString(CultureInfo.CurrentCulture);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Element hit = null;
            foreach (KeyValuePair<PointF, Element> d in drawn)
            {
                if (!string.IsNullOrEmpty(d.Value.Hotspot.ToolTip) && Math.Abs(d.Key.X - e.X) <= 4 && Math.Abs(d.Key.Y - e.Y) <= 4)
                {
                    hit = d.Value;
                    break;
                }
            }
            if (hit == tipElement)
                return;
            tipElement = hit;
            if (hit == null)
                tip.Hide(this);
            else
                tip.Show(hit.Hotspot.ToolTip, this, e.X + 12, e.Y + 12);
        }
    }
}
