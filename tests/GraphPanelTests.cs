/*
 * Renders graph panels to bitmaps and checks them by finding pixels close to chosen colours:
 * curves, data points, and a data label that appears only after the mouse moves over its point.
 * Further tests cover a graph with points but no curves, memory use over repeated paints, an x
 * range set backwards, and the text and colours a point takes when it goes out of date and back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Melmedex.TurboSystem.VistaGuiTools;
using Xunit;

namespace VistaGuiTools.Tests
{
    /// <summary>
    /// A graph panel that takes mouse moves through its own window procedure.
    /// </summary>
    internal class MouseGraphPanel : GraphPanel
    {
        /// <summary>
        /// Win32 mouse-move message.
        /// </summary>
        private const int WM_MOUSEMOVE = 0x0200;

        public void MoveMouseTo(int x, int y)
        {
            // Coordinates are packed as Win32 expects, y in the high 16 bits and x in the low 16;
            // WndProc is called directly, so no real mouse or visible window is needed.
            Message move = Message.Create(Handle, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) | x));
            WndProc(ref move);
        }
    }

    public class GraphPanelTests
    {
        /// <summary>
        /// Distinct colours for the first data point and its label, which the tests search for in
        /// renders.
        /// </summary>
        private static readonly Color Highlight = Color.Lime;
        private static readonly Color LabelColour = Color.Magenta;

        private static MouseGraphPanel NewGraph()
        {
            MouseGraphPanel panel = new MouseGraphPanel();
            panel.Size = new Size(400, 300);
            panel.BackColor = Color.White;
            panel.ShowLegend = true;
            panel.ShowGrid = true;
            panel.NTicksX = 5;
            panel.NTicksY = 3;
            panel.XUpper = 10f;
            panel.YUpper = 10f;
            panel.LegendKey = new List<string> { "first", "second" };
            panel.LegendKey2 = new List<string> { "design", "off-design" };
            for (int group = 0; group < 2; ++group)
            {
                List<List<PointF>> series = new List<List<PointF>>();
                for (int j = 0; j < 2; ++j)
                {
                    // Offsets 0, 4, 2 and 6 for the four series; each rises by 1 per 5 along x, so
                    // none goes above 8.
                    float offset = 2 * group + 4 * j;
                    series.Add(new List<PointF> { new PointF(0f, offset), new PointF(5f, offset + 1f), new PointF(10f, offset + 2f) });
                }
                panel.DataSets.Add(series);
            }
            // All three points sit at y 9, above every series; only this one has label text and
            // the Lime highlight.
            panel.DataPoints.Add(new GraphPoint(new PointF(2f, 9f), GraphPoint.PointStyles.Square, new DataLabel("P1", LabelColour), Highlight));
            panel.DataPoints.Add(new GraphPoint(new PointF(5f, 9f), GraphPoint.PointStyles.FilledSquare, new DataLabel(), Color.White));
            panel.DataPoints.Add(new GraphPoint(new PointF(8f, 9f), GraphPoint.PointStyles.Cross, new DataLabel(), Color.White));
            return panel;
        }

        /// <summary>
        /// The pixels within the area whose colour is close to the one given.
        /// </summary>
        private static List<Point> PixelsNear(Bitmap bitmap, Color colour, Rectangle area)
        {
            List<Point> pixels = new List<Point>();
            // Clips the area to the bitmap, so a search box that reaches past an edge never makes
            // GetPixel read outside it.
            area.Intersect(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            // Walks each column from top to bottom, left to right, which sets the order of the
            // returned points.
            for (int x = area.Left; x < area.Right; ++x)
            {
                for (int y = area.Top; y < area.Bottom; ++y)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    // Each channel may differ by at most 39, so pixels blended at edges still
                    // count.
                    if (Math.Abs(pixel.R - colour.R) < 40 && Math.Abs(pixel.G - colour.G) < 40 && Math.Abs(pixel.B - colour.B) < 40)
                    {
                        pixels.Add(new Point(x, y));
                    }
                }
            }
            return pixels;
        }

        private static Bitmap Render(GraphPanel panel)
        {
            Bitmap bitmap = new Bitmap(panel.Width, panel.Height);
            panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
            return bitmap;
        }

        [Fact]
        public void PaintDrawsTheSeriesAndPointsAndTheHoveredLabel()
        {
            using (MouseGraphPanel panel = NewGraph())
            {
                Rectangle whole = new Rectangle(0, 0, 400, 300);
                Point labelled;
                using (Bitmap before = Render(panel))
                {
                    // The curves must show up as more than 20 pixels near red and more than 20
                    // near blue.
                    Assert.True(PixelsNear(before, Color.Red, whole).Count > 20);
                    Assert.True(PixelsNear(before, Color.Blue, whole).Count > 20);
                    List<Point> highlight = PixelsNear(before, Highlight, whole);
                    Assert.NotEmpty(highlight);
                    // The middle highlight pixel, in PixelsNear's column order, is taken as a
                    // point inside the first marker.
                    labelled = highlight[highlight.Count / 2];
                    // Before hovering, no pixel of the label colour is drawn.
                    Assert.Empty(PixelsNear(before, LabelColour, whole));
                }

                panel.MoveMouseTo(labelled.X, labelled.Y);

                using (Bitmap after = Render(panel))
                {
                    // The label must appear in a 40 by 25 box that starts 5 pixels above and to
                    // the left of the hovered pixel.
                    Assert.NotEmpty(PixelsNear(after, LabelColour, new Rectangle(labelled.X - 5, labelled.Y - 5, 40, 25)));
                }
            }
        }

        [Fact]
        public void LegendWithOnlyDataPointsStillPaintsThePoints()
        {
            using (MouseGraphPanel panel = NewGraph())
            {
                // The curves are removed while both legend key lists stay set.
                panel.DataSets.Clear();

                using (Bitmap bitmap = Render(panel))
                {
                    Assert.NotEmpty(PixelsNear(bitmap, Highlight, new Rectangle(0, 0, 400, 300)));
                }
            }
        }

        [Fact]
        public void RepaintsReleaseTheBitmapTheyDrawOn()
        {
            using (MouseGraphPanel panel = NewGraph())
            using (Bitmap target = new Bitmap(800, 600))
            {
                panel.Size = target.Size;
                Rectangle whole = new Rectangle(Point.Empty, target.Size);
                // A first paint before measuring keeps one-time allocations out of the comparison.
                panel.DrawToBitmap(target, whole);
                Process process = Process.GetCurrentProcess();
                long before = process.WorkingSet64;

                // Each paint draws on its own 800x600 bitmap of nearly 2 MB first.
                for (int i = 0; i < 100; ++i)
                {
                    panel.DrawToBitmap(target, whole);
                }

                // Refresh is needed because Process keeps the values it read at first access.
                process.Refresh();
                // If every 1,920,000-byte bitmap leaked, 100 paints would add about 190 MB, far
                // over this 50 MB limit.
                Assert.True(process.WorkingSet64 - before < 50 * 1024 * 1024);
            }
        }

        [Fact]
        public void XUpperBelowXLowerThrowsWhenDrawn()
        {
            using (MouseGraphPanel panel = NewGraph())
            {
                panel.XLower = 5f;
                // Setting the reversed range does not throw; the exception is expected only when
                // drawing.
                panel.XUpper = 1f;

                Assert.Throws<ApplicationException>(() => Render(panel));
            }
        }

        [Fact]
        public void OutOfDatePointMarksItsLabelAndUpToDateRestoresIt()
        {
            DataLabel label = new DataLabel("P1", Color.Black);
            GraphPoint point = new GraphPoint(new PointF(1f, 2f), GraphPoint.PointStyles.Cross, label, Color.White);

            // Set twice to check that the suffix and colours are applied once, not stacked.
            point.UpToDate = false;
            point.UpToDate = false;
            Assert.Equal("P1: out of date", label.Text);
            Assert.Equal(Color.DarkOrange, point.Highlight);
            Assert.Equal(Color.DarkOrange, label.TextColor);

            // Restoring brings back the label's original text and colour and the highlight given
            // at construction.
            point.UpToDate = true;
            point.UpToDate = true;
            Assert.Equal("P1", label.Text);
            Assert.Equal(Color.White, point.Highlight);
            Assert.Equal(Color.Black, label.TextColor);
        }
    }
}
