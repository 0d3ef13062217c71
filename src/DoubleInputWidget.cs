/*
 * Binds a text box to a double project property, either a single value or one element of a
 * List<double>. When the box loses focus, the text is parsed, checked against optional min and max
 * limits and stored under a write lock. Parse and range failures go to the owning form's
 * FormatError or ArgumentError instead of propagating. PopulateGUI formats the model value into
 * the box, sets a tooltip that shows the limits, and enables the box only when the widget is
 * enabled and the property is not parameterized. Every text change asks the form to clear its GUI.
 */
using System;
using System.Collections.Generic;
using Melmedex.Core.DataModel;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.TurboSystem.VistaCommonTools;
using System.Globalization;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class DoubleInputWidget : IFormWidget
    {
        private string _title;
        private TextBox _editor;
        private IFullContext _context;
        private IWorkbenchOperations _wbOperations;
        private string _propertyName;
        private int _index;
        /// <summary>
        /// A composite format string that receives the value as argument 0; for example, "{0:F2}"
        /// shows two decimals.
        /// </summary>
        private string _format;
        private baseForm _guiform;
        private bool _enabled;
        /// <summary>
        /// Limits are held as en-US number text. Null means there is no limit on that side.
        /// </summary>
        private string _min;
        private string _max;
        private ToolTip _toolTip;

        public DoubleInputWidget(string title, TextBox editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName, string format, baseForm guiform, bool enabled, string min, string max, ToolTip toolTip)
        {
            _title = title;
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            _index = -1;
            _format = format;
            _guiform = guiform;
            _enabled = enabled;
            _min = min;
            _max = max;
            _toolTip = toolTip;
            _editor.LostFocus += new EventHandler(_editor_LostFocus);
            _editor.KeyPress += new KeyPressEventHandler(_editor_KeyPress);
            _editor.TextChanged += new EventHandler(_editor_TextChanged);
        }

        public DoubleInputWidget(string title, TextBox editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName, int index, string format, baseForm guiform, bool enabled, string min, string max, ToolTip toolTip)
        {
            _title = title;
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            _index = index;
            _format = format;
            _guiform = guiform;
            _enabled = enabled;
            _min = min;
            _max = max;
            _toolTip = toolTip;
            _editor.LostFocus += new EventHandler(_editor_LostFocus);
            _editor.KeyPress += new KeyPressEventHandler(_editor_KeyPress);
            _editor.TextChanged += new EventHandler(_editor_TextChanged);
        }

        void _editor_LostFocus(object sender, EventArgs e)
        {
            PopulateDataModel(true);
        }

        /// <summary>
        /// Enter sets focus on the form and is marked handled, so the text box does not process the
        /// carriage return itself.
        /// </summary>
        void _editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                _guiform.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Runs on every edit, including the Text assignment in PopulateGUI. ClearGUI is therefore
        /// also called while the GUI is being refreshed.
        /// </summary>
        void _editor_TextChanged(object sender, EventArgs e)
        {
            _guiform.ClearGUI(false);
        }

        /// <summary>
        /// Removal works because each new delegate equals the one attached in the constructor: both
        /// target the same method on the same instance.
        /// </summary>
        public void RemoveEvents()
        {
            _editor.LostFocus -= new EventHandler(_editor_LostFocus);
            _editor.KeyPress -= new KeyPressEventHandler(_editor_KeyPress);
            _editor.TextChanged -= new EventHandler(_editor_TextChanged);
        }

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

        /// <summary>
        /// An indexed element is looked up under the key name[index]; for example, property "T"
        /// with index 2 is checked as "T[2]".
        /// </summary>
        public bool Parameterized()
        {
            if (_index > -1)
            {
                return _wbOperations.IsPropertyParameterized(_context, _wbOperations.GetDataReference(), _propertyName + "[" + _index.ToString() + "]");
            }
            return _wbOperations.IsPropertyParameterized(_context, _wbOperations.GetDataReference(), _propertyName);
        }

        /// <summary>
        /// The text is parsed with the current culture, but the limits are parsed as en-US. On a
        /// comma-decimal culture, the user therefore types "1,5" while the limits are written
        /// "1.5".
        /// </summary>
        public void PopulateDataModel(bool SIunits)
        {
            try
            {
                double val;
                if (!Double.TryParse(_editor.Text, NumberStyles.Float, null, out val))
                {
                    throw new FormatException("Invalid input for " + _title + ". Please check the value and try again");
                }
                
                // Limits are inclusive, so a value equal to min or max passes. With min "0" and
                // max "100", 100 is stored, while 100.5 raises an ArgumentException that ends up
                // in ArgumentError.
                double limitVal;
                if(_min != null)
                {
                    limitVal = Double.Parse(_min, new CultureInfo("en-US"));
                    if (val < limitVal)
                    {
                        throw new ArgumentException(_title + " is below the minimum limit. Please check the value and try again");
                    }
                }
                if (_max != null)
                {
                    limitVal = Double.Parse(_max, new CultureInfo("en-US"));
                    if (val > limitVal)
                    {
                        throw new ArgumentException(_title + " is greater than the maximum limit. Please check the value and try again");
                    }
                }
            
                // When parsing or a limit check fails, nothing is written, because those steps
                // throw before the lock is taken.
                using (_context.ContainerWriteLock(_wbOperations.GetDataReference().Container))
                {
                    if (_index > -1)
                    {
                        List<double> valList = (List<double>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                        valList[_index] = val;
                        _context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, valList);
                    }
                    else
                    {
                        _context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, val);
                    }

                }
            }
            catch (FormatException fEx)
            {
                // A FormatException raised while parsing the min or max text is also routed here.
                _guiform.FormatError(fEx, _editor);
            }
            catch (ArgumentException argEx)
            {
                // An ArgumentOutOfRangeException from an index past the end of the list derives
                // from ArgumentException, so it is routed here as well.
                _guiform.ArgumentError(argEx, _editor);
            }
        }

        /// <summary>
        /// Only the model read is held under the read lock. Exactly one of the four tooltip
        /// branches below applies; with neither limit set, the tooltip is cleared to an empty
        /// string.
        /// </summary>
        public void PopulateGUI(bool SIunits)
        {
            double val;

            using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
            {
                if (_index > -1)
                {
                    List<double> valList = (List<double>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                    val = valList[_index];
                }
                else
                {
                    val = (double)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                }
            }

            _editor.Text = String.Format(_format, val);
            if (_min != null && _max != null)
            {
                _toolTip.SetToolTip(_editor, _min + " < value < " + _max);
            }
            if (_min != null && _max == null)
            {
                _toolTip.SetToolTip(_editor, "value > " + _min);
            }
            if (_min == null && _max != null)
            {
                _toolTip.SetToolTip(_editor, "value < " + _max);
            }
            if (_min == null && _max == null)
            {
                _toolTip.SetToolTip(_editor, "");
            }

            // A widget built with enabled set to false always stays disabled. Otherwise the box is
            // disabled while the property, or the specific indexed element, is parameterized.
            if (_enabled)
            {
                if (_index > -1)
                {
                    _editor.Enabled = !_wbOperations.IsPropertyParameterized(_context, _wbOperations.GetDataReference(), _propertyName + "[" + _index.ToString() + "]");
                }
                else
                {
                    _editor.Enabled = !_wbOperations.IsPropertyParameterized(_context, _wbOperations.GetDataReference(), _propertyName);
                }
            }
            else
            {
                _editor.Enabled = false;
            }
        }
        public void PopulateResults(bool SIunits)
        { }

        public void SwitchUnits(bool isSIUnits)
        { }

        public void ClearResults(bool unitsFlag)
        { }
    }
}
