// Stand-in for the host SDK's Melmedex.Core.Commands.IFullContext, the execution context that the
// host hands to a plug-in's commands, and a class that implements it over one Project.
using Melmedex.Core.DataModel;

namespace Melmedex.Core.Commands
{
    /// <summary>
    /// Execution context: the project and the locks on its containers.
    /// </summary>
    public interface IFullContext
    {
        /// <summary>
        /// Gets the project that holds the data model.
        /// </summary>
        Project Project { get; }

        /// <summary>
        /// Locks the container for reading until the lock is disposed.
        /// </summary>
        ContainerReadLock ContainerReadLock(DataReference container);

        /// <summary>
        /// Locks the container for writing until the lock is disposed.
        /// </summary>
        ContainerWriteLock ContainerWriteLock(DataReference container);
    }

    /// <summary>
    /// Execution context over a project of its own.
    /// </summary>
    public class FullContext : IFullContext
    {
        private Project _project = new Project();

        /// <summary>
        /// Gets the project that holds the data model.
        /// </summary>
        public Project Project
        {
            get { return _project; }
        }

        /// <summary>
        /// Locks the container for reading until the lock is disposed.
        /// </summary>
        public ContainerReadLock ContainerReadLock(DataReference container)
        {
            return new ContainerReadLock(container);
        }

        /// <summary>
        /// Locks the container for writing until the lock is disposed.
        /// </summary>
        public ContainerWriteLock ContainerWriteLock(DataReference container)
        {
            return new ContainerWriteLock(container);
        }
    }
}
