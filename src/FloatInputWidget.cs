/*
 * Binds a text box to a float project property, either a single value or one element of a
 * List<float> chosen by index. When the box loses focus, the typed text is parsed as a float,
 * checked against optional limits and written under a container write lock. A bad number or an
 * out-of-range value is handed to the owning form's FormatError or ArgumentError, and the model is
 * left unchanged. PopulateGUI reads the value under a read lock, formats it into the box, shows
 * the limits in a tooltip and sets whether the box can be edited.
 */
using System;
using Melmedex.Core.DataModel;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using System.Collections.Generic;
using Melmedex.TurboSystem.VistaCommonTools;
using System.Globalization;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class FloatInputWidget : IFormWidget
    {
        private string _title;
        private TextBox _editor;
        private IFullContext _context;
        private IWorkbenchOperations _wbOperations;
        private string _propertyName;
        /// <summary>
        /// -1 selects the plain float property; 0 or more selects that element of a
        /// List&lt;float&gt;.
        /// </summary>
        private int _index;
        /// <summary>
        /// A composite format string with the value as argument 0.
        /// </summary>
        private string _format;
        private baseForm _guiform;
        private bool _enabled;
        /// <summary>
        /// An en-US number as text, or null for no lower limit; _max works the same way for the
        /// upper side.
        /// </summary>
        private string _min;
        private string _max;
        private ToolTip _toolTip;

        public FloatInputWidget(string title,
                                TextBox editor,
                                IFullContext context,
                                IWorkbenchOperations wbOperations, 
                                string propertyName, 
                                string format,
                                baseForm guiform,
                                bool enabled,
                                string min,
                                string max,
                                ToolTip toolTip)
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

        public FloatInputWidget(string title,
                                TextBox editor,
                                IFullContext context,
                                IWorkbenchOperations wbOperations, 
                                string propertyName,
                                int index, 
                                string format,
                                baseForm guiform,
                                bool enabled,
                                string min,
                                string max,
                                ToolTip toolTip)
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
        /// Enter is swallowed: the form is given focus instead of the text box receiving a carriage
        /// return.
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
        /// Called for every character typed, and also when PopulateGUI assigns Text, so the form's
        /// ClearGUI override runs on each of these.
        /// </summary>
        void _editor_TextChanged(object sender, EventArgs e)
        {
            _guiform.ClearGUI(false);
        }

        /// <summary>
        /// Must detach exactly the three handlers the constructor attached. Otherwise the control
        /// keeps writing to the model after the widget is removed.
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
        /// For an indexed widget, the parameter check uses the element key; for example, "Loss"
        /// with index 0 becomes "Loss[0]".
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
        /// The user's text is parsed with the current culture, while the limits use en-US. Both
        /// sides of each comparison are float, so the limits are rounded to float precision before
        /// comparing.
        /// </summary>
        public void PopulateDataModel(bool SIunits)
        {
            try
            {
                float val;
                if (!Single.TryParse(_editor.Text, NumberStyles.Float, null, out val))
                {
		            throw new FormatException("Invalid input for " + _title + ". Please check the value and try again");
                }

                // Equal values pass both checks. With min "0.1" and max "1", typing 1 stores 1,
                // and typing 1.01 throws "is greater than the maximum limit", which ArgumentError
                // receives.
                float limitVal;
                if (_min != null)
                {
                    limitVal = float.Parse(_min, new CultureInfo("en-US"));
                    if (val < limitVal)
                    {
                        throw new ArgumentException(_title + " is below the minimum limit. Please check the value and try again");
                    }
                }
                if (_max != null)
                {
                    limitVal = float.Parse(_max, new CultureInfo("en-US"));
                    if (val > limitVal)
                    {
                        throw new ArgumentException(_title + " is greater than the maximum limit. Please check the value and try again");
                    }
                }
                // Reached only after parsing and both limit checks succeed. An indexed write reads
                // the list, replaces one element and sets the list back within this single lock.
                using (_context.ContainerWriteLock(_wbOperations.GetDataReference().Container))
                {
                    if (_index > -1)
                    {
                        List<float> valList = (List<float>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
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
                // Also catches a FormatException from parsing badly formed min or max text.
                _guiform.FormatError(fEx, _editor);
            }
            catch (ArgumentException argEx)
            {
                // An index beyond the list length raises ArgumentOutOfRangeException, which is a
                // kind of ArgumentException and so arrives here.
                _guiform.ArgumentError(argEx, _editor);
            }
        }

        /// <summary>
        /// The read lock is held only while reading. The text, tooltip and Enabled state are set
        /// afterwards.
        /// </summary>
        public void PopulateGUI(bool SIunits)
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

            // When the widget was created disabled, the box is never enabled. When it was created
            // enabled, the box becomes editable only while the property (or the indexed element)
            // is not parameterized.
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
