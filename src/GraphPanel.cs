/*
 * Draws a line and scatter graph in a Windows Forms panel, redrawn on every paint and every mouse
 * move. DataSets is a three-level list: the outer index picks a dash pattern, the middle index
 * picks a pen colour and legend key, and each inner list is one series drawn as a smooth curve.
 * DataPoints adds single markers with an optional highlight and a hover label. DrawGraph maps data
 * units to pixels from the axis bounds and panel size, then renders curves, markers, axes, ticks,
 * grid, titles and legends onto a bitmap that it copies to the screen. OnMouseMove stores the
 * cursor in _lastpoint, which DrawGraph reads for hover labels and a coordinate readout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Melmedex.TurboSystem.VistaGuiTools
{

    public class GraphPanel : Panel
    {
        /// <summary>
        /// Last cursor position in panel pixels; it is Point.Empty (0,0) until the first mouse
        /// move, and it is only ever replaced by OnMouseMove.
        /// </summary>
        private Point _lastpoint;
        /// <summary>
        /// Indexed as [group][series][point] in data units; the group index selects a dash pattern,
        /// and the series index selects a pen colour and a LegendKey entry.
        /// </summary>
        private List<List<List<PointF>>> _dataSets;
        private List<GraphPoint> _dataPoints;
        /// <summary>
        /// Series colours by series index; the 20 entries are shared by every instance.
        /// </summary>
        private static List<Color> _penColors = new List<Color>() { Color.Red, Color.Blue, Color.Green, Color.Purple, Color.Orange,
                                                                    Color.HotPink, Color.Black, Color.Coral, Color.DarkGray, Color.IndianRed,
                                                                    Color.DarkOrange, Color.Aqua, Color.DarkKhaki, Color.Yellow, Color.Honeydew,
                                                                    Color.LightBlue, Color.Chocolate, Color.Khaki, Color.Navy, Color.Ivory }; //Extendable
        private string _title;
        private bool _showLegend;
        private string _legendTitle;
        private string _legendTitle2;
        /// <summary>
        /// Read by series index, so it needs an entry for each series in the first group.
        /// </summary>
        private List<string> _legendKey;
        /// <summary>
        /// Read by group index, so it needs an entry for each group in DataSets.
        /// </summary>
        private List<string> _legendKey2;
        private string _xTitle;
        private string _yTitle;
        /// <summary>
        /// Axis bounds in data units, mapped onto the edges of the plot; DrawGraph throws if an
        /// upper bound is below its lower bound.
        /// </summary>
        private float _xLower;
        private float _xUpper;
        private float _yLower;
        private float _yUpper;
        /// <summary>
        /// Tick counts include both ends of the axis, since tick i sits at i/(n - 1) of the range;
        /// with 5 ticks on 0..1 the labels are 0, 0.25, 0.5, 0.75 and 1, so n must be at least 2.
        /// </summary>
        private int _nTicksX;
        private int _nTicksY;
        private bool _showGrid;

        #region Properties
        public List<List<List<PointF>>> DataSets { get { return _dataSets; } set { _dataSets = value; } }
        public List<GraphPoint> DataPoints { get { return _dataPoints; } set { _dataPoints = value; } }
        public string Title { get { return _title; } set { _title = value; } }
        public bool ShowLegend { get { return _showLegend; } set { _showLegend = value; } }
        public string LegendTitle { get { return _legendTitle; } set { _legendTitle = value; } }
        public string LegendTitle2 { get { return _legendTitle2; } set { _legendTitle2 = value; } }
        public List<string> LegendKey { get { return _legendKey; } set { _legendKey = value; } }
        public List<string> LegendKey2 { get { return _legendKey2; } set { _legendKey2 = value; } }
        public string XTitle { get { return _xTitle; } set { _xTitle = value; } }
        public string YTitle { get { return _yTitle; } set { _yTitle = value; } }
        public float XLower { get { return _xLower; } set { _xLower = value; } }
        public float XUpper { get { return _xUpper; } set { _xUpper = value; } }
        public float YLower { get { return _yLower; } set { _yLower = value; } }
        public float YUpper { get { return _yUpper; } set { _yUpper = value; } }
        public int NTicksX { get { return _nTicksX; } set { _nTicksX = value; } }
        public int NTicksY { get { return _nTicksY; } set { _nTicksY = value; } }
        public bool ShowGrid { get { return _showGrid; } set { _showGrid = value; } }
        #endregion

        /// <summary>
        /// DoubleBuffered is set because every mouse move calls Invalidate; the other values give
        /// both axes a 0..1 range with two ticks each.
        /// </summary>
        public GraphPanel()
        {
            //Default settings, values should be overridden
            DoubleBuffered = true;
            _lastpoint = Point.Empty;
            _dataSets = new List<List<List<PointF>>>();
            _dataPoints = new List<GraphPoint>();
            _title = "Graph title";
            _showLegend = false;
            _legendTitle = "Key";
            _legendTitle2 = "Key2";
            _legendKey = new List<string>();
            _legendKey2 = new List<string>();
            _xTitle = "x-axis title";
            _yTitle = "y-axis title";
            _xLower = 0.0F;
            _xUpper = 1.0F;
            _yLower = 0.0F;
            _yUpper = 1.0F;
            _nTicksX = 2;
            _nTicksY = 2;
            _showGrid = false;
        }

        //The method which does the actual drawing
        public void DrawGraph(PaintEventArgs e)
        {
            //Scale based on smallest side of panel
            int smallestSize = Math.Min(this.Size.Height, this.Size.Width);
            // Each size grows linearly once the smaller panel side passes 250 pixels and stays at
            // its base value below that; for a side of 380, (380 - 250) / 65 = 2 gives tick 8,
            // axis 10, title 12 and legend 8 points.
            float tickFontSize = 6.0F + Math.Max((smallestSize - 250) / 65.0F, 0.0F);
            float axisFontSize = 8.0F + Math.Max((smallestSize - 250) / 65.0F, 0.0F);
            float titleFontSize = 10.0F + Math.Max((smallestSize - 250) / 65.0F, 0.0F);
            float legendFontSize = 6.0F + Math.Max((smallestSize - 250) / 65.0F, 0.0F);
            // Line width and marker size grow more slowly: at 380 the line is 1 + 130/500 = 1.26
            // and the marker 4 + 130/125 = 5.04 pixels.
            float lineWidth = 1.0F + Math.Max((smallestSize - 250) / 500.0F, 0.0F);
            float pointSize = 4.0F + Math.Max((smallestSize - 250) / 125.0F, 0.0F);

            //Now draw on to a bitmap first to avoid flicker
            Bitmap b = new Bitmap(this.Width, this.Height, e.Graphics);
            // This Graphics draws onto the bitmap b, not the screen. It is disposed at the end of
            // the method, with the bitmap, pens, brushes and fonts made here.
            Graphics g = Graphics.FromImage(b);
            g.SmoothingMode = SmoothingMode.HighQuality; //Improve display
            g.Clear(this.BackColor);

            Pen blackPen = new Pen(Color.Black); //Used for grid and points
            SolidBrush blackBrush = new SolidBrush(Color.Black); //Used to draw solid points
            // Each later use disposes the current linePen before creating a new one, so only the
            // last pen is left to dispose at the end.
            Pen linePen = new Pen(Color.Black, lineWidth); //Used to draw lines

            //Preliminary plotting area information
            float xstart = 30.0F + this.Size.Width / 15.0F;
            // Margins scale with the panel: for a 600 by 500 panel, xstart = 30 + 600/15 = 70,
            // ystart = 30 + 500/25 = 50 and legendSpace = 40 + 600/25 = 64.
            float ystart = 30.0F + this.Size.Height / 25.0F;
            float legendSpace = 40.0F + this.Size.Width / 25.0F;

            float graphWidth;
            float realHeight = this.Size.Height;
            // With a legend, the width shrinks by legendSpace - 20, so the example gives
            // graphWidth = 600 - 44 = 556; the plot ends at graphWidth - xstart, and the legend is
            // drawn just right of that.
            if (_showLegend)
                graphWidth = this.Size.Width - (legendSpace - 20);
            else
                graphWidth = this.Size.Width;

            //now work out scaling factors
            if (_xUpper - _xLower < 0.0F)
                throw new ApplicationException("GraphPanel::DrawGraph - Value for XUpper may not be less than XLower");
            // Pixels per data unit across the width left after an xstart margin on each side; the
            // example gives (556 - 140) / 1 = 416.
            float xscale = (graphWidth - 2.0F * xstart) / (_xUpper - _xLower);
            if (_yUpper - _yLower < 0.0F)
                throw new ApplicationException("GraphPanel::DrawGraph - Value for YUpper may not be less than YLower");
            // The same calculation for y with ystart margins at top and bottom: (500 - 100) / 1 =
            // 400 in the example.
            float yscale = (realHeight - 2.0F * ystart) / (_yUpper - _yLower);

            //Now do the datasets
            List<PointF> plotPoints, dataset;
            List<List<PointF>> dataSetsByName, dataSets;
            // This list mirrors the [group][series][point] shape of DataSets but holds pixel
            // positions, so the curve loop and the legend can use the same indices.
            List<List<List<PointF>>> allPlotPoints = new List<List<List<PointF>>>();
            if (_dataSets.Count > 0)
            {
                //Calculate point positions in real space coordinates
                for (int i = 0; i < _dataSets.Count; ++i)
                {
                    dataSets = _dataSets[i];
                    dataSetsByName = new List<List<PointF>>();
                    for (int j = 0; j < dataSets.Count; ++j) //Different data series
                    {
                        plotPoints = new List<PointF>();
                        dataset = dataSets[j];
                        for (int k = 0; k < dataset.Count; ++k)
                        {
                            // Screen y grows downward, so y is flipped against realHeight; in the
                            // example, data point (0.5, 0.25) maps to (70 + 416 * 0.5, 500 - (50 +
                            // 400 * 0.25)) = (278, 350).
                            plotPoints.Add(new PointF(xstart + xscale * (dataset[k].X - _xLower), realHeight - (ystart + yscale * (dataset[k].Y - _yLower))));
                        }
                        dataSetsByName.Add(plotPoints);
                    }
                    allPlotPoints.Add(dataSetsByName);
                }

                //Draw curves
                for (int i = 0; i < allPlotPoints.Count; ++i)
                {
                    dataSetsByName = allPlotPoints[i];
                    for (int j = 0; j < dataSetsByName.Count; ++j) //Different data series
                    {
                        plotPoints = dataSetsByName[j];

                        // DrawCurve draws a cardinal spline through the points, so series with
                        // fewer than two points produce no curve.
                        if (plotPoints.Count > 1)
                        {
                            linePen.Dispose();
                            // Colour follows the series index j and dashing follows the group
                            // index i, so the same series in different groups keeps its colour but
                            // changes its dash; _dashPatterns has six entries, for groups 0 to 5.
                            linePen = new Pen(_penColors[j], lineWidth);
                            linePen.DashPattern = _dashPatterns[i];
                            linePen.DashStyle = DashStyle.Custom;
                            g.DrawCurve(linePen, plotPoints.ToArray());
                        }
                    }
                }
            }

            //New Data points
            if (_dataPoints.Count > 0)
            {
                PointF data;
                // Markers use the same data-to-pixel mapping as the curves and are drawn after
                // them, so they sit on top. A Highlight of Color.White means no highlight, and any
                // other colour fills a circle of radius pointSize behind the marker.
                for (int i = 0; i < _dataPoints.Count; ++i)
                {
                    //Work out location of plot point
                    data = new PointF(xstart + xscale * (_dataPoints[i].Point.X - _xLower), realHeight - (ystart + yscale * (_dataPoints[i].Point.Y - _yLower)));

                    //Check to see if this point should have a highlight
                    if (_dataPoints[i].Highlight != Color.White)
                        using (SolidBrush highlightBrush = new SolidBrush(_dataPoints[i].Highlight))
                            g.FillPie(highlightBrush, data.X - pointSize, data.Y - pointSize, 2 * pointSize, 2 * pointSize, 0.0F, 360.0F);

                    //Now draw actual point
                    switch (_dataPoints[i].Style)
                    {
                        // Square shapes are centred on the point with side pointSize, half the
                        // highlight circle's diameter; Cross draws the two diagonals of that same
                        // square.
                        case GraphPoint.PointStyles.Square:
                            g.DrawRectangle(blackPen, data.X - 0.5F * pointSize, data.Y - 0.5F * pointSize, pointSize, pointSize);
                            break;
                        case GraphPoint.PointStyles.FilledSquare:
                            g.FillRectangle(blackBrush, data.X - 0.5F * pointSize, data.Y - 0.5F * pointSize, pointSize, pointSize);
                            break;
                        case GraphPoint.PointStyles.Cross:
                            g.DrawLine(blackPen, data.X - 0.5F * pointSize, data.Y - 0.5F * pointSize, data.X + 0.5F * pointSize, data.Y + 0.5F * pointSize);
                            g.DrawLine(blackPen, data.X - 0.5F * pointSize, data.Y + 0.5F * pointSize, data.X + 0.5F * pointSize, data.Y - 0.5F * pointSize);
                            break;
                        default:
                            throw new ApplicationException("GraphPanel: Unrecognised point style for plotting");
                    }

                    // The hover box is 10 by 10 pixels centred on the point, whatever the
                    // pointSize, so the label appears when the cursor is within 5 pixels on each
                    // axis; the text starts at the point itself.
                    RectangleF pointLocation = new RectangleF(data.X - 5, data.Y - 5, 10, 10);

                    //Draw label if mouse has been nearby
                    if (_dataPoints[i].Label.Text != null && pointLocation.Contains(_lastpoint))
                        using (Font labelFont = new Font("Microsoft Sans Serif", tickFontSize))
                        using (SolidBrush labelBrush = new SolidBrush(_dataPoints[i].Label.TextColor))
                            g.DrawString(_dataPoints[i].Label.Text, labelFont, labelBrush, data);
                }
            }

            //Axes with ticks
            PointF corner, xend, yend;
            // corner is (XLower, YLower) in pixels; xend and yend are the far ends of the axes, at
            // graphWidth - xstart across and ystart from the top.
            corner = new PointF(xstart, realHeight - ystart);
            xend = new PointF(xstart + xscale * (_xUpper - _xLower), realHeight - ystart);
            yend = new PointF(xstart, realHeight - (ystart + yscale * (_yUpper - _yLower)));

            g.DrawLine(blackPen, corner, xend);
            g.DrawLine(blackPen, corner, yend);

            //Numeric tick labels on axes
            Font tickFont = new Font("Microsoft Sans Serif", tickFontSize);
            SolidBrush textBrush = new SolidBrush(Color.Black);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            for (int i = 0; i < _nTicksX; ++i)
            {
                PointF[] ticksX = new PointF[2];
                // Tick i sits at fraction i/(NTicksX - 1) along the axis and extends 5 pixels
                // down; its label is centred under the lower end.
                ticksX[0] = new PointF(xstart + xscale * (_xUpper - _xLower) * (float)i / ((float)_nTicksX - 1), realHeight - ystart);
                ticksX[1] = new PointF(xstart + xscale * (_xUpper - _xLower) * (float)i / ((float)_nTicksX - 1), realHeight - ystart + 5);
                g.DrawLine(blackPen, ticksX[0], ticksX[1]);

                float tickLabel = _xLower + (float)i * (_xUpper - _xLower) / ((float)_nTicksX - 1);
                // TickFormat works from the axis range, so all labels on one axis share one
                // format; a range of 1 gives "0.###", which prints 0.25 as 0.25 and 1 as 1.
                g.DrawString(String.Format("{0:" + TickFormat(_xUpper - _xLower, 3) + "}", tickLabel), tickFont, textBrush, ticksX[1], format);
            }

            StringFormat formatY = new StringFormat();
            formatY.Alignment = StringAlignment.Near;
            // Right-to-left direction with Near alignment places the label's right edge at the
            // point, so the text runs leftward from the tick end.
            formatY.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            for (int i = 0; i < _nTicksY; ++i)
            {
                PointF[] ticksY = new PointF[2];
                ticksY[0] = new PointF(xstart, realHeight - (ystart + yscale * (_yUpper - _yLower) * (float)i / ((float)_nTicksY - 1)));
                ticksY[1] = new PointF(xstart - 5, realHeight - (ystart + yscale * (_yUpper - _yLower) * (float)i / ((float)_nTicksY - 1)));
                g.DrawLine(blackPen, ticksY[0], ticksY[1]);

                float tickLabel = _yLower + (float)i * (_yUpper - _yLower) / ((float)_nTicksY - 1);
                // The label is raised by the font size so it sits roughly level with its tick
                // instead of hanging below it.
                PointF yDescAdj = new PointF(ticksY[1].X, ticksY[1].Y - tickFont.SizeInPoints);
                g.DrawString(String.Format("{0:" + TickFormat(_yUpper - _yLower, 3) + "}", tickLabel), tickFont, textBrush, yDescAdj, formatY);
            }

            //Grid lines
            if (_showGrid)
            {
                for (int i = 0; i < _nTicksX; ++i)
                {
                    PointF[] grid = new PointF[2];
                    grid[0] = new PointF(xstart + xscale * (_xUpper - _xLower) * (float)i / ((float)_nTicksX - 1), realHeight - ystart);
                    // Grid lines reuse the tick positions: vertical lines run from the x axis up
                    // to ystart, and horizontal lines run from the y axis to the end of the x
                    // axis.
                    grid[1] = new PointF(xstart + xscale * (_xUpper - _xLower) * (float)i / ((float)_nTicksX - 1), ystart);
                    g.DrawLine(blackPen, grid[0], grid[1]);
                }
                for (int i = 0; i < _nTicksY; ++i)
                {
                    PointF[] grid = new PointF[2];
                    grid[0] = new PointF(xstart, realHeight - (ystart + yscale * (_yUpper - _yLower) * (float)i / ((float)_nTicksY - 1)));
                    grid[1] = new PointF(xstart + xscale * (_xUpper - _xLower), realHeight - (ystart + yscale * (_yUpper - _yLower) * (float)i / ((float)_nTicksY - 1)));
                    g.DrawLine(blackPen, grid[0], grid[1]);
                }
            }

            //Finally the titles
            Font titleFont = new Font("Microsoft Sans Serif", titleFontSize);
            SolidBrush titleBrush = new SolidBrush(Color.Black);
            StringFormat titleFormat = new StringFormat();
            titleFormat.Alignment = StringAlignment.Center;
            // Half of graphWidth is also the plot's horizontal centre, since the plot spans xstart
            // to graphWidth - xstart; half of ystart puts the title inside the top margin.
            PointF titleAdj = new PointF(0.5F * graphWidth, 0.5F * ystart);
            g.DrawString(_title, titleFont, titleBrush, titleAdj, titleFormat);

            Font axisTitleFont = new Font("Microsoft Sans Serif", axisFontSize);
            SolidBrush axisTitleBrush = new SolidBrush(Color.Black);
            StringFormat axisFormat = new StringFormat();
            axisFormat.Alignment = StringAlignment.Center;
            PointF xAxisAdj = new PointF(0.5F * graphWidth, realHeight - 0.6F * ystart);
            g.DrawString(_xTitle, axisTitleFont, axisTitleBrush, xAxisAdj, axisFormat);

            StringFormat yAxisFormat = new StringFormat();
            yAxisFormat.Alignment = StringAlignment.Center;
            // DirectionVertical draws the y-axis title rotated, centred at 0.2 * xstart from the
            // left and at half the panel height.
            yAxisFormat.FormatFlags = StringFormatFlags.DirectionVertical;
            PointF yAxisAdj = new PointF(0.2F * xstart, 0.5F * realHeight);
            g.DrawString(_yTitle, axisTitleFont, axisTitleBrush, yAxisAdj, yAxisFormat);

            //Do legend if asked
            if (_showLegend)
            {
                Font legendTitleFont = new Font("Microsoft Sans Serif", legendFontSize);
                SolidBrush legendTitleBrush = new SolidBrush(Color.Black);
                StringFormat legendFormat = new StringFormat();
                legendFormat.Alignment = StringAlignment.Center;
                // The first legend title is centred half a legendSpace right of the plot's right
                // end, 10 pixels below the top margin.
                PointF legendAdj = new PointF(graphWidth - xstart + 10 + 0.5F * legendSpace, ystart + 10);
                g.DrawString(_legendTitle, legendTitleFont, legendTitleBrush, legendAdj, legendFormat);

                //Legend keys
                PointF legendKeyAdj;
                PointF[] legendKey = new PointF[2];
                // The legend reads the series count from the first dataset group only, and draws no
                // keys when DataSets is empty. It expects LegendKey to have that many entries.
                for (int i = 0; allPlotPoints.Count > 0 && i < allPlotPoints[0].Count; ++i)
                {
                    //Line colour indicator
                    legendKey[0] = new PointF(graphWidth - xstart + 20, ystart + 20 + (i + 1) * (2 * legendFontSize));
                    // Each key row is a 10-pixel line in _penColors[i], matching the colour the
                    // curves take from series index j, spaced 2 * legendFontSize apart, with its
                    // label 5 pixels right of the line and 5 pixels up.
                    legendKey[1] = new PointF(graphWidth - xstart + 30, ystart + 20 + (i + 1) * (2 * legendFontSize));
                    linePen.Dispose();
                    linePen = new Pen(_penColors[i], lineWidth);
                    g.DrawLine(linePen, legendKey[0], legendKey[1]);

                    //Now write key
                    legendKeyAdj = new PointF(legendKey[1].X + 5, legendKey[1].Y - 5);
                    g.DrawString(_legendKey[i], legendTitleFont, legendTitleBrush, legendKeyAdj);
                }

                //Second legend if appropriate
                if (_dataSets.Count > 1)
                {
                    //Title
                    legendAdj = new PointF(xstart + 10, ystart + 10);
                    // The second legend sits in the top-left of the plot area, with legendFormat
                    // reused after its alignment is changed to left.
                    legendFormat.Alignment = StringAlignment.Near;
                    g.DrawString(_legendTitle2, legendTitleFont, legendTitleBrush, legendAdj, legendFormat);

                    //Keys
                    for (int i = 0; i < _dataSets.Count; ++i)
                    {
                        //Line colour indicator
                        legendKey[0] = new PointF(xstart + 20, ystart + 20 + (i + 1) * (1.5F * legendFontSize));
                        // Group keys are 30-pixel black lines spaced 1.5 * legendFontSize apart,
                        // each dashed with the legend pattern at the same index as that group's
                        // curve pattern.
                        legendKey[1] = new PointF(xstart + 50, ystart + 20 + (i + 1) * (1.5F * legendFontSize));
                        linePen.Dispose();
                        linePen = new Pen(Color.Black, lineWidth);
                        linePen.DashPattern = _legendDashPatterns[i];
                        g.DrawLine(linePen, legendKey[0], legendKey[1]);

                        //Now write key
                        legendKeyAdj = new PointF(legendKey[1].X + 5, legendKey[1].Y - 5);
                        g.DrawString(_legendKey2[i], legendTitleFont, legendTitleBrush, legendKeyAdj);
                    }
                }

                legendTitleFont.Dispose();
                legendTitleBrush.Dispose();
                legendFormat.Dispose();
            }

            //Finally label the current mouse point
            float x = _xLower + (_lastpoint.X - xstart) / xscale;
            // This reverses the data-to-pixel mapping: a cursor at (278, 350) in the example gives
            // x = (278 - 70) / 416 = 0.5 and y = (500 - 350 - 50) / 400 = 0.25; before any mouse
            // move, it shows the values at pixel (0, 0).
            float y = _yLower + (realHeight - _lastpoint.Y - ystart) / yscale;
            // The readout uses four significant figures, against three on the ticks, and is drawn
            // in italics right of the plot, level with the x-axis title.
            using (Font pointFont = new Font("Microsoft Sans Serif", tickFontSize, FontStyle.Italic))
                g.DrawString(String.Format("({0:" + TickFormat(_xUpper - _xLower, 4) + "}, {1:" + TickFormat(_yUpper - _yLower, 4) + "})", x, y),
                    pointFont, textBrush, new PointF(graphWidth - xstart + 10, realHeight - 0.6F * ystart));

            //Output drawing by updating on screen
            e.Graphics.DrawImageUnscaled(b, 0, 0);

            //Destroy graphics object
            g.Dispose();
            // The bitmap is released only after DrawImageUnscaled has copied it to e.Graphics.
            b.Dispose();
            blackPen.Dispose();
            blackBrush.Dispose();
            linePen.Dispose();
            tickFont.Dispose();
            textBrush.Dispose();
            format.Dispose();
            formatY.Dispose();
            titleFont.Dispose();
            titleBrush.Dispose();
            titleFormat.Dispose();
            axisTitleFont.Dispose();
            axisTitleBrush.Dispose();
            axisFormat.Dispose();
            yAxisFormat.Dispose();
        }

        //Static definitions for dash patterns, initialised below
        private static List<float[]> _dashPatterns;
        /// <summary>
        /// Both lists are built once in the static constructor and shared by every instance; each
        /// holds six patterns, matched by index between the curves and the second legend.
        /// </summary>
        private static List<float[]> _legendDashPatterns;

        /// <summary>
        /// Function to produce a tick label format, based on numerical value of coordinate and number of sig figs required
        /// </summary>
        /// <param name="value">Axis range</param>
        /// <param name="sigFigs">Number of sig figures</param>
        /// <returns>Numeric format string for the tick labels</returns>
        private String TickFormat(double value, int sigFigs)
        {
            // A range within 1e-6 of zero gets a scientific format with three decimals instead of
            // a logarithm of almost zero.
            if (Math.Abs(value) < 1.0E-6)
                return "e3";

            // eValue is the number of decimals, sigFigs minus the integer digits the range needs:
            // a range of 1 gives 3 - 0 = 3, 0.05 gives 3 - (-1) = 4, and 250 gives 3 - 3 = 0.
            int eValue = sigFigs - (int)Math.Ceiling(Math.Log10(value));
            if (eValue <= 0)
                return "0";

            // Optional '#' digits drop trailing zeros, so "0.###" prints 0.5 as 0.5 and 2 as 2.
            string output = "0.";
            for (int i = 0; i < eValue; ++i)
                output += "#";
            return output;
        }

        /// <summary>
        /// base.OnPaint runs the Paint handlers first, then DrawGraph covers the panel with its
        /// bitmap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawGraph(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _lastpoint = new Point(e.X, e.Y);
            // Invalidate queues a full repaint, so the graph is redrawn for every mouse position.
            this.Invalidate();
           
            base.OnMouseMove(e);
        }

        static GraphPanel()
        {
            //Initialise static lists for dash patterns
            _dashPatterns = new List<float[]>();

            //Lines
            _dashPatterns.Add(new float[] { 1.0F }); //Solid
            // The values alternate dash and gap lengths, in multiples of the pen width.
            _dashPatterns.Add(new float[] { 30.0F, 10.0F }); //Dashed
            _dashPatterns.Add(new float[] { 10.0F, 5.0F }); //Small Dash
            _dashPatterns.Add(new float[] { 2.0F, 2.0F }); //Dotted
            _dashPatterns.Add(new float[] { 30.0F, 2.0F, 2.0F, 2.0F }); //Dash/Dot
            _dashPatterns.Add(new float[] { 30.0F, 2.0F, 2.0F, 2.0F, 2.0F, 2.0F, 2.0F, 2.0F }); //Dash/Dot/Dot

            _legendDashPatterns = new List<float[]>();

            //Legend lines
            _legendDashPatterns.Add(new float[] { 1.0F }); //Solid
            // Each legend pattern has the same shape as the curve pattern at its index, with
            // shorter lengths for the 30-pixel legend lines.
            _legendDashPatterns.Add(new float[] { 6.0F, 2.0F }); //Dashed
            _legendDashPatterns.Add(new float[] { 2.0F, 1.0F }); //Small Dash
            _legendDashPatterns.Add(new float[] { 0.4F, 0.4F }); //Dotted
            _legendDashPatterns.Add(new float[] { 6.0F, 0.4F, 0.4F, 0.4F }); //Dash/Dot
            _legendDashPatterns.Add(new float[] { 6.0F, 0.4F, 0.4F, 0.4F, 0.4F, 0.4F, 0.4F, 0.4F }); //Dash/Dot/Dot
        }
    }
}
