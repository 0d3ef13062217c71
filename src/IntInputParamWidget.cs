/*
 * Binds one TextBox to an integer parameter of a design point, as an IFormWidget. The constructor
 * subscribes three editor handlers: any text change calls the form's ClearGUI(false), Return moves
 * focus to the form, and losing focus runs PopulateDataModel. PopulateDataModel parses the text,
 * checks it against the optional min and max limits, and writes it through the workbench
 * operations, reporting bad input to the form instead of throwing. PopulateGUI goes the other way,
 * reading the stored value into the editor and setting the tooltip from the limits. RemoveEvents
 * detaches the three handlers.
 */
using System;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.TurboSystem.VistaCommonTools;
using Melmedex.Core.DataModel;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class IntInputParamWidget : IFormWidget
    {
        #region Essential Members
        private string _title;
        private TextBox _editor;
        private IFullContext _context;
        private IWorkbenchOperations _wbOperations;
        private DataReference _parameter;
        private DataReference _designPoint;
        private baseForm _guiform;
        private string _min;
        private string _max;
        private ToolTip _toolTip;
        #endregion

        #region Constructors
        public IntInputParamWidget(string title, TextBox editor, IFullContext context, IWorkbenchOperations wbOperations, DataReference parameter, DataReference designPoint, baseForm guiform,
                                   string min, string max, ToolTip toolTip)
        {
            _title = title;
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _parameter = parameter;
            _designPoint = designPoint;
            _guiform = guiform;
            _min = min;
            _max = max;
            _toolTip = toolTip;

            // All three handlers stay attached until RemoveEvents is called.
            _editor.LostFocus += new System.EventHandler(_editor_LostFocus);
            _editor.KeyPress += new KeyPressEventHandler(_editor_KeyPress);
            _editor.TextChanged += new System.EventHandler(_editor_TextChanged);
        }
        #endregion

        #region Event Handlers
        private void _editor_LostFocus(object sender, EventArgs e)
        {
            PopulateDataModel(true);
        }

        private void _editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Moving focus to the form makes the editor lose focus, which runs PopulateDataModel,
            // so pressing Return commits the value.
            if (e.KeyChar == (char)Keys.Return)
            {
                _guiform.Focus(); //Reset focus to whole of panel, removing focus from text boxes and buttons
                e.Handled = true; //Discard the actual key press, if not, may cause mis-entry
            }
        }

        private void _editor_TextChanged(object sender, EventArgs e)
        {
            _guiform.ClearGUI(false);
        }
        #endregion
        #region Interface Members
        public void RemoveEvents()
        {
            // Removing a newly built delegate works because delegates compare equal when target
            // and method match.
            _editor.LostFocus -= new System.EventHandler(_editor_LostFocus);
            _editor.KeyPress -= new KeyPressEventHandler(_editor_KeyPress);
            _editor.TextChanged -= new System.EventHandler(_editor_TextChanged);
        }

        public DataReference DesignPoint
        {
            get { return _designPoint; }
        }

        public string PropertyName
        {
            get { return null; }
        }

        public int Index
        {
            get { return -1; }
            set { }
        }

        public System.Windows.Forms.Control Ctrl
        {
            get { return _editor; }
        }

        public bool Parameterized()
        {
            return false;
        }

        public void PopulateDataModel(bool SIunits)
        {
            try
            {
                //Parse and check
                int val = 0;
                // The text must be a whole Int32; text such as "2.5" or an empty box is reported
                // as a format error.
                if (!(Int32.TryParse(_editor.Text, out val)))
                    throw new FormatException("Invalid input for " + _title + ". Please check the value and try again");

                //Range checking if appropriate
                int limit;
                // Both limits are inclusive: with min "1" and max "10", values 1 and 10 pass and 0
                // or 11 are rejected.
                if (_min != null)
                {
                    limit = Int32.Parse(_min);
                    if (val < limit)
                        throw new ArgumentException(_title + " is below the minimum limit. Please check the value and try again");
                }
                if (_max != null)
                {
                    limit = Int32.Parse(_max);
                    if (val > limit)
                        throw new ArgumentException(_title + " is greater than the maximum limit. Please check the value and try again");
                }

                //Value is ok, set in datamodel
                _wbOperations.SetParameterInDesignPoint(_context, _designPoint, _parameter, val.ToString());
            }
            catch (FormatException e)
            {
                // Only these two exception types are caught and handed to the form with the
                // editor.
                _guiform.FormatError(e, _editor);
            }
            catch (ArgumentException e)
            {
                _guiform.ArgumentError(e, _editor);
            }
        }

        public void PopulateGUI(bool SIunits)
        {
            // The value must be a boxed double for the cast; Convert.ToInt32 rounds half to even,
            // so 2.5 shows as 2 and 3.5 as 4.
            int value = System.Convert.ToInt32((double)_wbOperations.GetParameterValue(_context, _designPoint, _parameter));
            _editor.Text = String.Format("{0:0}", value);

            //Adjust appropriate tooltip to show real value, if exists
            if (_toolTip != null)
            {
                // Exactly one of these four cases matches, so the tooltip is always replaced, and
                // it is emptied when neither limit is set.
                if (_min != null && _max != null)
                    _toolTip.SetToolTip(_editor, _min + " < value < " + _max);
                if (_min != null && _max == null)
                    _toolTip.SetToolTip(_editor, "value > " + _min);
                if (_min == null && _max != null)
                    _toolTip.SetToolTip(_editor, "value < " + _max);
                if (_min == null && _max == null)
                    _toolTip.SetToolTip(_editor, "");
            }
        }

        /// <summary>
        /// These three interface members do nothing here, and the SIunits flag is unused
        /// throughout.
        /// </summary>
        public void PopulateResults(bool SIunits)
        {
        }

        public void SwitchUnits(bool SIunits)
        {
        }

        public void ClearResults(bool unitsFlag)
        {
        }
        #endregion
    }
}
