/*
 * Binds a check box to a boolean project property: either a single bool, or one element of a
 * List<bool> chosen by an index, where -1 means the single value. When the box loses focus, its
 * checked state is written into the model under a container write lock. PopulateGUI reads the
 * value back under a read lock. The units and results calls do nothing for this widget.
 */
using System;
using System.Collections.Generic;
using Melmedex.Core.DataModel;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.TurboSystem.VistaCommonTools;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class CheckBoxWidget : IFormWidget
    {
        private CheckBox _editor;
        private IFullContext _context;
        private IWorkbenchOperations _wbOperations;
        private string _propertyName;
        /// <summary>
        /// -1 means the property is a plain bool; 0 or more selects that element of a
        /// List&lt;bool&gt;.
        /// </summary>
        private int _index;

        public CheckBoxWidget(CheckBox editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName)
        {
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            _index = -1;
            _editor.LostFocus += new EventHandler(_editor_LostFocus);
        }

        public CheckBoxWidget(CheckBox editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName, int index)
        {
            _editor = editor;
            _context = context;
            _wbOperations = wbOperations;
            _propertyName = propertyName;
            _index = index;
            _editor.LostFocus += new EventHandler(_editor_LostFocus);
        }

        /// <summary>
        /// Always passes true for SIunits, which this widget ignores.
        /// </summary>
        void _editor_LostFocus(object sender, EventArgs e)
        {
            PopulateDataModel(true);
        }

        public void RemoveEvents()
        {
            _editor.LostFocus -= new EventHandler(_editor_LostFocus);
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
        /// Always false, so baseForm.PopulateDataModel never skips this widget.
        /// </summary>
        public bool Parameterized()
        {
            return false;
        }

        /// <summary>
        /// For an indexed property, the whole list is read, one element is replaced and the list is
        /// written back, all inside the same write lock. For example, with index 1 and the list
        /// [true, false, true], checking the box stores [true, true, true]. An index past the end
        /// of the list throws ArgumentOutOfRangeException, which is not caught here.
        /// </summary>
        public void PopulateDataModel(bool SIunits)
        {
            bool status = _editor.Checked;
          
            using (_context.ContainerWriteLock(_wbOperations.GetDataReference().Container))
            {
                if (_index > -1)
                {
                    List<bool> statusList = (List<bool>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                    statusList[_index] = status;
                    _context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, statusList);
                }
                else
                {
                    _context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, status);
                }
            }
        }

        /// <summary>
        /// The check box is updated after the read lock is released, so the lock covers only the
        /// model read. Both the indexed and the plain read rely on unboxing casts that fail if the
        /// stored type differs.
        /// </summary>
        public void PopulateGUI(bool SIunits)
        {
            bool status;

            using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
            {
                if (_index > -1)
                {
                    List<bool> statusList = (List<bool>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                    status = statusList[_index];
                }
                else
                {
                    status = (bool)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
                }
            }

            _editor.Checked = status;
        }

        public void PopulateResults(bool SIunits)
        { }

        public void SwitchUnits(bool isSIUnits)
        { }

        public void ClearResults(bool unitsFlag)
        { }
    }
}
