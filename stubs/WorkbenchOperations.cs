// Stand-in for the maker's VistaCommonTools assembly (Melmedex.TurboSystem.VistaCommonTools):
// IWorkbenchOperations, the workbench services that the widgets call, and a class that
// implements it over one data reference, with the parameters and design points it keeps itself.
using System.Collections.Generic;
using System.Globalization;
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;

namespace Melmedex.TurboSystem.VistaCommonTools
{
    /// <summary>
    /// Workbench services for the object that a form edits.
    /// </summary>
    public interface IWorkbenchOperations
    {
        /// <summary>
        /// Gets the reference of the object that the form edits.
        /// </summary>
        DataReference GetDataReference();

        /// <summary>
        /// Tells whether a property, or one list element named "Name[i]", is driven by a parameter.
        /// </summary>
        bool IsPropertyParameterized(IFullContext context, DataReference dataReference, string propertyName);

        /// <summary>
        /// Sets the parameter's value in the design point.
        /// </summary>
        void SetParameterInDesignPoint(IFullContext context, DataReference designPoint, DataReference parameter, string value);

        /// <summary>
        /// Gets the parameter's value in the design point, as a double.
        /// </summary>
        object GetParameterValue(IFullContext context, DataReference designPoint, DataReference parameter);
    }

    /// <summary>
    /// Workbench services over one data reference.
    /// </summary>
    public class WorkbenchOperations : IWorkbenchOperations
    {
        private DataReference _dataReference;
        private HashSet<string> _parameterizedProperties = new HashSet<string>();
        private Dictionary<DataReference, Dictionary<DataReference, string>> _designPoints = new Dictionary<DataReference, Dictionary<DataReference, string>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbenchOperations" /> class.
        /// </summary>
        /// <param name="dataReference">The object that the form edits.</param>
        public WorkbenchOperations(DataReference dataReference)
        {
            _dataReference = dataReference;
        }

        /// <summary>
        /// Gets the names of the object's properties that the user has marked as parameters.
        /// </summary>
        public HashSet<string> ParameterizedProperties
        {
            get { return _parameterizedProperties; }
        }

        /// <summary>
        /// Gets the reference of the object that the form edits.
        /// </summary>
        public DataReference GetDataReference()
        {
            return _dataReference;
        }

        /// <summary>
        /// True when the name is marked as a parameter of this object.
        /// </summary>
        public bool IsPropertyParameterized(IFullContext context, DataReference dataReference, string propertyName)
        {
            return dataReference == _dataReference && _parameterizedProperties.Contains(propertyName);
        }

        /// <summary>
        /// Stores the parameter's value in the design point.
        /// </summary>
        public void SetParameterInDesignPoint(IFullContext context, DataReference designPoint, DataReference parameter, string value)
        {
            Dictionary<DataReference, string> values;
            if (!_designPoints.TryGetValue(designPoint, out values))
            {
                values = new Dictionary<DataReference, string>();
                _designPoints.Add(designPoint, values);
            }
            values[parameter] = value;
        }

        /// <summary>
        /// Reads the parameter's stored value as a double; throws KeyNotFoundException when the
        /// design point has no value for it.
        /// </summary>
        public object GetParameterValue(IFullContext context, DataReference designPoint, DataReference parameter)
        {
            return double.Parse(_designPoints[designPoint][parameter], CultureInfo.InvariantCulture);
        }
    }
}
