namespace Melmedex.TurboSystem.VistaGuiTools
{
    using Melmedex.Core.Commands;
    using Melmedex.Core.DataModel;
    using Melmedex.TurboSystem.VistaCommonTools;
    using System.Windows.Forms;

    /// <summary>
    /// Reference Region Widget Class
    /// </summary>
    public class RegionWidget : IFormWidget
    {
        /// <summary>
        /// Held as Control so one field serves both the GroupBox and Panel constructors.
        /// </summary>
        private Control _editor;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionWidget" /> class.
        /// </summary>
        public RegionWidget(GroupBox editor)
        {
            _editor = editor;
            // The region stores no data; clicking it only moves focus to the container.
            _editor.Click += _editor_Click;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionWidget" /> class.
        /// </summary>
        public RegionWidget(Panel editor)
        {
            _editor = editor;
            _editor.Click += _editor_Click;
        }

        private void _editor_Click(object sender, System.EventArgs e)
        {
            // Moving focus off a TextBox raises its LostFocus, so clicking an empty region commits
            // any pending text edit.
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
            // "none" marks a widget with no bound property; the same value is returned by
            // UnitsWidget.
            get { return "none"; }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                // Always -1 and the setter discards values, so the region never acts as an array
                // element.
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
        /// Can the property populated by the control be a parameter.
        /// </summary>
        /// <returns>False</returns>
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
