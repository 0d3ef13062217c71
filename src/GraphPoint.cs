/*
 * Describes one marker that GraphPanel draws: a data position, a marker style, a highlight colour
 * and a DataLabel shown on hover. UpToDate switches the label and colours between two reversible
 * looks.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class GraphPoint
    {
        private PointF _point;
        private PointStyles _style;
        private Color _highlight;
        private DataLabel _label;
        private bool _upToDate;

        #region Properties
        public PointF Point { get { return _point; } set { _point = value; } }
        public PointStyles Style { get { return _style; } set { _style = value; } }
        public Color Highlight { get { return _highlight; } set { _highlight = value; } }
        public DataLabel Label { get { return _label; } set { _label = value; } }
        public bool UpToDate 
        { 
            get { return _upToDate; } 
            set 
            { 
                // Only a real change does anything, so repeated sets never append the suffix
                // twice; going back to true removes the last 13 characters, the length of the
                // appended suffix, so the label must still end with it.
                if (_upToDate != value)
                {
                    _upToDate = value;
                    if(!_upToDate)
                    {
                        _highlight = Color.DarkOrange;
                        _label.Text += ": out of date";
                        _label.TextColor = Color.DarkOrange;
                    }
                    else
                    {
                        _highlight = Color.White;
                        _label.Text = _label.Text.Remove(_label.Text.Length - 13);
                        _label.TextColor = Color.Black;
                    }
                }
            }
        }
        #endregion

        public GraphPoint(PointF point)
        {
            _point = point;
            _style = PointStyles.FilledSquare;
            _label = new DataLabel();
            // White is the value GraphPanel treats as no highlight.
            _highlight = Color.White;
            _upToDate = true;
        }

        public GraphPoint(PointF point, PointStyles style, DataLabel label, Color highlight)
        {
            _point = point;
            _style = style;
            // The label reference is stored as given, and UpToDate edits it in place, so a label
            // shared by several points changes for all of them.
            _label = label;
            _highlight = highlight;
            _upToDate = true;
        }

        public enum PointStyles
        {
            Square,
            FilledSquare,
            Cross
        }
    }
}
