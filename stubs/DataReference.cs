// Stand-in for the host SDK's Melmedex.Core.DataModel.DataReference: a handle to one object of the
// host's data model. Compared by reference, as baseForm.GetWidgets does with design points.
namespace Melmedex.Core.DataModel
{
    /// <summary>
    /// Handle to one object of the data model.
    /// </summary>
    public class DataReference
    {
        private DataReference _container;

        /// <summary>
        /// Gets the reference of the container that holds this object. An object made on its own
        /// stands in a container of its own, made when first asked for.
        /// </summary>
        public DataReference Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new DataReference();
                }
                return _container;
            }
        }
    }
}
