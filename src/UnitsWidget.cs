namespace Melmedex.TurboSystem.VistaGuiTools
{
    using Melmedex.Core.DataModel;
    using Melmedex.TurboSystem.VistaCommonTools;
    using System.Windows.Forms;

    /// <summary>
    /// Reference Units Widget Class
    /// </summary>
    public class UnitsWidget : IFormWidget
    {
        private Label _editor;

        /// <summary>
        /// Both unit strings are fixed at construction; only which one is shown changes.
        /// </summary>
        private string _siUnit;

        private string _imperialUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitsWidget" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="siUnit"> SI unit</param>
        /// <param name="imperialUnit"> Imperial unit</param>
        public UnitsWidget(Label editor, string siUnit, string imperialUnit)
        {
            _editor = editor;
            _siUnit = siUnit;
            _imperialUnit = imperialUnit;
            // The label takes no input; a click only tries to take focus, which can commit a
            // pending edit in another field.
            _editor.Click += _editor_Click;
        }

        private void _editor_Click(object sender, System.EventArgs e)
        {
            _editor.Focus();
        }

        /// <summary>
        /// Removes all the delegates from the attached events.
        /// </summary>
        public void RemoveEvents()
        {
            _editor.Click -= _editor_Click;
        }

        /// <summary>
        /// Gets null.
        /// </summary>
        public DataReference DesignPoint
        {
            get { return null; }
        }

        /// <summary>
        /// Gets "none".
        /// </summary>
        public string PropertyName
        {
            // "none" marks a widget with no bound property.
            get { return "none"; }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                // Always -1 with an ignored setter, as the label binds to no array element.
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
        /// Determines whether the computed value can be set as a parameter or not
        /// </summary>
        /// <returns>
        ///   <c>false</c> Always false in this case
        /// </returns>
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
        }

        /// <summary>
        /// Update the value in the UI
        /// </summary>
        /// <param name="SIunits">True for SI units, false for imperial</param>
        public void PopulateGUI(bool SIunits)
        {
            // Same choice as SwitchUnits, so a full GUI refresh and a units switch leave the label
            // in the same state.
            if (SIunits)
            {
                _editor.Text = _siUnit;
            }
            else
            {
                _editor.Text = _imperialUnit;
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
            // Only the label text changes; any values shown in other widgets are not converted
            // here.
            if (SIunits)
            {
                _editor.Text = _siUnit;
            }
            else
            {
                _editor.Text = _imperialUnit;
            }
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
