// Stand-in for the project behind the host SDK's IFullContext.Project: the host's data model,
// kept here as one value per data reference and property name.
using System.Collections.Generic;

namespace Melmedex.Core.DataModel
{
    /// <summary>
    /// Property values of the data model's objects.
    /// </summary>
    public class Project
    {
        private Dictionary<DataReference, Dictionary<string, object>> _values = new Dictionary<DataReference, Dictionary<string, object>>();

        /// <summary>
        /// Returns the very object last stored for the property; throws KeyNotFoundException when
        /// it was never set.
        /// </summary>
        public object GetProperty(DataReference dataReference, string propertyName)
        {
            Dictionary<string, object> properties;
            object value;
            if (!_values.TryGetValue(dataReference, out properties) || !properties.TryGetValue(propertyName, out value))
            {
                throw new KeyNotFoundException("Property " + propertyName + " has not been set");
            }
            return value;
        }

        /// <summary>
        /// Stores the value for the property, replacing any earlier one.
        /// </summary>
        public void SetProperty(DataReference dataReference, string propertyName, object value)
        {
            Dictionary<string, object> properties;
            if (!_values.TryGetValue(dataReference, out properties))
            {
                properties = new Dictionary<string, object>();
                _values.Add(dataReference, properties);
            }
            properties[propertyName] = value;
        }
    }
}
