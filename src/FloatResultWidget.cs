/*
 * Shows a float project result, either a single value or one element of a List<float>, in a label.
 * PopulateResults formats the value, sets a tooltip with its limits, and colors the label white on
 * red when the value falls outside them. ClearResults(false) blanks the label and restores black
 * on transparent. Each limit is either a literal en-US number or the name of another project
 * property that holds it. The widget has no event handlers and never writes to the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;
using Melmedex.TurboSystem.VistaCommonTools;
using System.Drawing;
using System.Globalization;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class FloatResultWidget : IFormWidget
    {
        private Label _editor;
        private IFullContext _context;
        private IWorkbenchOperations _wbOperations;
        private string _propertyName;
        private int _index;
        /// <summary>
        /// Composite format string applied to the result. GetLimit also uses it to display limits
        /// that are read from properties.
        /// </summary>
        private string _format;
        /// <summary>
        /// Either an en-US number or the name of a float property; null means no limit on that
        /// side. _max works the same way.
        /// </summary>
        private string _min;
        private string _max;
        private ToolTip _toolTip;

        public FloatResultWidget(Label editor,
                                IFullContext context,
                                IWorkbenchOperations wbOperations,
                                string propertyName,
                                string format,
                                string min,
                                string max,
                                ToolTip toolTip)
        {
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            _index = -1;
            _format = format;
            _min = min;
            _max = max;
            _toolTip = toolTip;
        }

        public FloatResultWidget(Label editor,
                                IFullContext context,
                                IWorkbenchOperations wbOperations,
                                string propertyName,
                                int index,
                                string format,
                                string min,
                                string max,
                                ToolTip toolTip)
        {
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            _index = index;
            _format = format;
            _min = min;
            _max = max;
            _toolTip = toolTip;
        }

        public void RemoveEvents()
        { }

        public DataReference DesignPoint
        {
            get { return null; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public Control Ctrl
        {
            get { return _editor; }
        }

        public bool Parameterized()
        {
            if (_index > -1)
            {
                return _wbOperations.IsPropertyParameterized(_context, _wbOperations.GetDataReference(), _propertyName + "[" + _index.ToString() + "]");
            }
            return _wbOperations.IsPropertyParameterized(_context, _wbOperations.GetDataReference(), _propertyName);
        }

        public void PopulateDataModel(bool SIunits)
        { }

        public void PopulateGUI(bool SIunits)
        {}

        /// <summary>
        /// The read lock is released before GetLimit runs, because GetLimit takes its own read lock
        /// for property-named limits.
        /// </summary>
        public void PopulateResults(bool SIunits)
        {
            float val;

            using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
            {
                if (_index > -1)
                {
                    List<float> valList = (List<float>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                    val = valList[_index];
                }
                else
                {
                    val = (float)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                }
            }

            _editor.Text = String.Format(_format, val);
            // Exactly one of the four branches below applies.
            if (_min != null & _max != null)
            {
                string minText; float minValue;
                string maxText; float maxValue;
                GetLimit(_min, out minText, out minValue);
                GetLimit(_max, out maxText, out maxValue);
                _toolTip.SetToolTip(_editor, minText + " < value < " + maxText);
                // Bounds are inclusive: with limits 0 and 10, a value of 10 keeps its colors and
                // 10.5 turns red. A value inside the range does not reset the colors here, so a
                // red label stays red until ClearResults(false) runs.
                if (val < minValue || val > maxValue)
                {
                    _editor.ForeColor = Color.White;
                    _editor.BackColor = Color.Red;
                }
            }
            if (_min != null & _max == null)
            {
                string minText; float minValue;
                GetLimit(_min, out minText, out minValue);
                _toolTip.SetToolTip(_editor, "value > " + minText);
                if (val < minValue)
                {
                    _editor.ForeColor = Color.White;
                    _editor.BackColor = Color.Red;
                }
            }
            if (_min == null & _max != null)
            {
                string maxText; float maxValue;
                GetLimit(_max, out maxText, out maxValue);
                _toolTip.SetToolTip(_editor, "value < " + maxText);
                if (val > maxValue)
                {
                    _editor.ForeColor = Color.White;
                    _editor.BackColor = Color.Red;
                }
            }
            // Only the no-limit branch resets the colors during PopulateResults.
            if (_min == null & _max == null)
            {
                _toolTip.SetToolTip(_editor, "");
                _editor.ForeColor = Color.Black;
                _editor.BackColor = Color.Transparent;                
            }
        }

        public void SwitchUnits(bool SIunits)
        { }

        /// <summary>
        /// When unitsFlag is true, the label and its colors are left unchanged.
        /// </summary>
        public void ClearResults(bool unitsFlag)
        {
            if (!unitsFlag)
            {
                _editor.Text = "";
                _editor.ForeColor = Color.Black;
                _editor.BackColor = Color.Transparent;                
            }
        }

        /// <summary>
        /// If the source parses as an en-US float, it is used directly and shown exactly as
        /// written; for example, "0.5" gives the value 0.5 and the text "0.5". Otherwise the source
        /// is treated as a property name, and the property must hold a boxed float for the cast to
        /// succeed. For example, a property holding 2.5 with format "{0:F1}" gives the value 2.5
        /// and the text "2.5".
        /// </summary>
        private void GetLimit(string limitSource, out string limit, out float limitVal)
        {
            if (float.TryParse(limitSource, NumberStyles.Float, new CultureInfo("en-US"), out limitVal))
            {
                limit = limitSource;
                return;
            }

            using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
            {
                limitVal = (float)_context.Project.GetProperty(_wbOperations.GetDataReference(), limitSource);
            }
            limit = String.Format(_format, limitVal);
        }
    }
}
