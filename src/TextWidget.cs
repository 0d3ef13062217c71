namespace Melmedex.TurboSystem.VistaGuiTools
{
    using Melmedex.Core.Commands;
    using Melmedex.Core.DataModel;
    using Melmedex.TurboSystem.VistaCommonTools;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Reference Text widget Class
    /// </summary>
    public class TextWidget : IFormWidget
    {
        private TextBox _editor;

        private IFullContext _context;

        private IWorkbenchOperations _wbOperations;

        private string _propertyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextWidget" /> class.
        /// Constructor
        /// </summary>
        /// <param name="editor">Control handle</param>
        /// <param name="context">Execution Context</param>
        /// <param name="wbOperations">workbench Operations</param>
        /// <param name="propertyName">Property to bind to</param>
        public TextWidget(TextBox editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName)
        {
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            // The edit is committed both when focus leaves and when Enter is pressed, so a value
            // can be written twice with the same text.
            _editor.LostFocus += _editor_LostFocus;
            _editor.KeyPress += _editor_KeyPress;
        }

        private void _editor_LostFocus(object sender, System.EventArgs e)
        {
            this.PopulateDataModel(true);
        }

        private void _editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the Enter key; other keys only edit the text and are not written until focus
            // is lost.
            if (e.KeyChar == '\r')
            {
                this.PopulateDataModel(true);
                // Marking the key handled stops the TextBox from processing the Enter any further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Removes all the delegates from the attached events.
        /// </summary>
        public void RemoveEvents()
        {
            _editor.LostFocus -= _editor_LostFocus;
            _editor.KeyPress -= _editor_KeyPress;
        }

        /// <summary>
        /// Gets null.
        /// </summary>
        public DataReference DesignPoint
        {
            get { return null; }
        }

        /// <summary>
        /// Gets property name
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                // Always -1 with an ignored setter: a text widget binds only to a whole string
                // property, never to an array element.
                return -1;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the control.
        /// </summary>
        public Control Ctrl
        {
            get { return _editor; }
        }

        /// <summary>
        /// Determines whether the computed value can be set as a parameter or not.
        /// </summary>
        /// <returns>-True-Can be set as a parameter. -False- Cannot be set as a parameter.</returns>
        public bool Parameterized()
        {
            return false;
        }

        /// <summary>
        /// Update the value in the datamodel
        /// </summary>
        /// <param name="SIunits">True for SI units, false for imperial</param>
        public void PopulateDataModel(bool SIunits)
        {
            // Write

            // The purpose of the write lock is to prevent other parts of the system from interfering when we're trying to write. (application core deconstrict)
            using (_context.ContainerWriteLock(_wbOperations.GetDataReference().Container))
            {
                // The raw text is stored unparsed, so the bound property must be a string and an
                // empty box stores an empty string.
                _context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, _editor.Text);
            }
        }

        /// <summary>
        /// Update the value in the UI
        /// </summary>
        /// <param name="SIunits">True for SI units, false for imperial</param>
        public void PopulateGUI(bool SIunits)
        {
            // Read

            // The purpose of the read lock is to ensure the values are not being modified while we are reading out/ aggregating the answer. This way we can be that the data is complete and is a complete data unit (DU).
            using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
            {
                // The cast requires a string or null; a null value leaves the box empty.
                _editor.Text = (string)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
            }
        }

        /// <summary>
        /// Update the control's results.
        /// </summary>
        /// <param name="SIunits">True for SI units, false for imperial</param>
        public void PopulateResults(bool SIunits)
        {
        }

        /// <summary>
        /// Update the control's units.
        /// </summary>
        /// <param name="SIunits">True for SIUnits, false for Imperial</param>
        public void SwitchUnits(bool SIunits)
        {
        }

        /// <summary>
        /// Update the control prior to the clearing of results.
        /// </summary>
        /// <param name="unitsFlag">True for SI units, false for imperial.</param>
        public void ClearResults(bool unitsFlag)
        {
        }
    }
}
