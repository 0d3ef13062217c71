namespace Melmedex.TurboSystem.VistaGuiTools
{
	using Melmedex.Core.Commands;
	using Melmedex.Core.DataModel;
	using Melmedex.TurboSystem.VistaCommonTools;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Reference Radio Button Class
	/// </summary>
	public class RadioBtnWidget : IFormWidget
	{
		private RadioButton _editor;

		private IFullContext _context;

		private IWorkbenchOperations _wbOperations;

		private string _propertyName;

		/// <summary>
		/// -1 means the property is a single bool; any value above -1 selects one element of a
		/// List&lt;bool&gt; property.
		/// </summary>
		private int _index;

		/// <summary>
		/// Initializes a new instance of the <see cref="RadioBtnWidget" /> class.
		/// Constructor
		/// </summary>
		/// <param name="editor">Control handle</param>
		/// <param name="context">Execution Context</param>
		/// <param name="wbOperations">workbench Operations</param>
		/// <param name="propertyName">Property to bind to</param>
		public RadioBtnWidget(RadioButton editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName)
		{
			_editor = editor;
			_context = context;
			_wbOperations = wbOperations;
			_propertyName = propertyName;
			// This overload binds to a scalar property, so the index starts at -1.
			_index = -1;
			// The handler stays attached until RemoveEvents is called, so every check change
			// writes straight to the project data.
			_editor.CheckedChanged += _editor_CheckedChanged;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RadioBtnWidget" /> class.
		/// Constructor
		/// </summary>
		/// <param name="editor">Control handle</param>
		/// <param name="context">Execution Context</param>
		/// <param name="wbOperations">workbench Operations</param>
		/// <param name="propertyName">Property to bind to</param>
		/// <param name="index">Index of property to bind to, if an array</param>
		public RadioBtnWidget(RadioButton editor, IFullContext context, IWorkbenchOperations wbOperations, string propertyName, int index)
		{
			_editor = editor;
			_context = context;
			_wbOperations = wbOperations;
			_propertyName = propertyName;
			_index = index;
			_editor.CheckedChanged += _editor_CheckedChanged;
		}

		private void _editor_CheckedChanged(object sender, System.EventArgs e)
		{
			// Always passes true, because a bool value has no units to convert.
			this.PopulateDataModel(true);
		}

		/// <summary>
		/// Removes all the delegates from the attached events.
		/// </summary>
		public void RemoveEvents()
		{
			_editor.CheckedChanged -= _editor_CheckedChanged;
		}

		/// <summary>
		/// Gets null.
		/// </summary>
		public DataReference DesignPoint
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the property name.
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
				return _index;
			}
			set
			{
				_index = value;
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
			// The control is read before the lock is taken, so only the data model access runs
			// under the lock.
			bool value = _editor.Checked;

			// Write

			// The purpose of the write lock is to prevent other parts of the system from interfering when we're trying to write. (application core deconstrict)
			using (_context.ContainerWriteLock(_wbOperations.GetDataReference().Container))
			{
				// The whole list is read, one element changed and the list written back, so the
				// other elements keep their stored values.
				if (_index > -1)
				{
					// The cast throws if the property is not a List<bool>, and the element access
					// throws if _index is at or beyond the list's count.
					List<bool> valueList = (List<bool>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
					valueList[_index] = value;
					_context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, valueList);
				}
				else
				{
					// With no index, the property must hold a plain bool, or PopulateGUI's cast
					// will throw when it reads the value back.
					_context.Project.SetProperty(_wbOperations.GetDataReference(), _propertyName, value);
				}
			}
		}

		/// <summary>
		/// Update the value in the UI
		/// </summary>
		/// <param name="SIunits">True for SI units, false for imperial</param>
		public void PopulateGUI(bool SIunits)
		{
			bool value;

			// Read

			// The purpose of the read lock is to ensure the values are not being modified while we are reading out/ aggregating the answer. This way we can be that the data is complete and is a complete data unit (DU).
			using (_context.ContainerReadLock(_wbOperations.GetDataReference().Container))
			{
				// The branch must match the one in PopulateDataModel, or a value written as a list
				// gets read back as a bool.
				if (_index > -1)
				{
					value = ((List<bool>)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName))[_index];
				}
				else
				{
					value = (bool)_context.Project.GetProperty(_wbOperations.GetDataReference(), _propertyName);
				}
			}

			// Setting Checked raises CheckedChanged only if the value changes, and that writes the
			// value back through PopulateDataModel after the read lock is released.
			_editor.Checked = value;
		}

		/// <summary>
		/// Update the control's results.
		/// </summary>
		/// <param name="SIunits">True for SI units, false for imperial</param>
		public void PopulateResults(bool SIunits)
		{
		}

		/// <summary>
		/// Switch the control units.
		/// </summary>
		/// <param name="SIunits">True for SIUnits, false for Imperial</param>
		public void SwitchUnits(bool SIunits)
		{
		}

		/// <summary>
		/// Cleanup the control prior to the clearing of the results
		/// </summary>
		/// <param name="unitsFlag">True for SI units, false for imperial.</param>
		public void ClearResults(bool unitsFlag)
		{
		}
	}
}
