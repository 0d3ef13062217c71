/*
 * Binds a combo box to an enum project property by position. The selected index is converted to
 * the enum member with that numeric value and stored, and PopulateGUI selects the item whose
 * position equals the stored value. Both losing focus and changing the selection store the value.
 */
using System;
using Melmedex.Core.Commands;
using System.Windows.Forms;
using Melmedex.Core.DataModel;
using Melmedex.TurboSystem.VistaCommonTools;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class DropDownWidget : IFormWidget
    {
        private ComboBox _editor;
        private IFullContext _context;
        private IWorkbenchOperations _wbOperations;
        private Type _enumType;
        private string _propertyName;

        public DropDownWidget(ComboBox editor, IFullContext context, IWorkbenchOperations wbOperations, Type enumType, string propertyName)
        {
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _enumType = enumType;
            _propertyName = propertyName;
            _editor.LostFocus += new EventHandler(_editor_PopulateData);
            _editor.SelectedIndexChanged += new EventHandler(_editor_PopulateData);
        }

        void _editor_PopulateData(object sender, EventArgs e)
        {
            PopulateDataModel(true);            
        }

        public void RemoveEvents()
        {
            _editor.LostFocus -= new EventHandler(_editor_PopulateData);
            _editor.SelectedIndexChanged -= new EventHandler(_editor_PopulateData);
        }

        public DataReference DesignPoint
        {
            get { return null; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// Always returns -1 and ignores assignments, because this widget never addresses a list
        /// element.
        /// </summary>
        public int Index
        {
            get { return -1; }
            set { }
        }

        public Control Ctrl
        {
            get { return _editor; }
        }

        public bool Parameterized()
        {
            return false;
        }

        /// <summary>
        /// The item order must match the enum's numeric values. Selecting the third item (index 2)
        /// stores whatever value 2 is, and Enum.ToObject does not check that a member with that
        /// value exists.
        /// </summary>
        public void PopulateDataModel(bool SIunits)
        {
            // With no selection, SelectedIndex is -1, which is no enum member, so nothing is stored.
            if (_editor.SelectedIndex < 0)
                return;

            object selectedEnum = Enum.ToObject(_enumType, _editor.SelectedIndex);

            using (_context.ContainerWriteLock(_wbOperations.GetDataReference().Container))
            {
                _context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, selectedEnum);
            }
        }

        public void PopulateGUI(bool SIunits)
        {
            int val;

            using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
            {
                // The unboxing cast to int succeeds only if the stored enum has int as its
                // underlying type.
                val = (int)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
            }

            // Setting SelectedIndex raises SelectedIndexChanged when the index actually changes,
            // which writes the same value straight back to the model.
            _editor.SelectedIndex = val;
        }

        public void PopulateResults(bool SIunits)
        { }

        public void SwitchUnits(bool isSIUnits)
        { }

        public void ClearResults(bool unitsFlag)
        { }
    }
}
