// Stand-in for the host SDK's container locks (Melmedex.Core.DataModel.ContainerReadLock and
// ContainerWriteLock): both take one re-entrant monitor per container until they are disposed.
using System;
using System.Threading;

namespace Melmedex.Core.DataModel
{
    /// <summary>
    /// Holds the monitor of one container from construction until Dispose.
    /// </summary>
    public abstract class ContainerLock : IDisposable
    {
        private DataReference _container;

        /// <summary>
        /// Takes the container's monitor, waiting while another thread holds it.
        /// </summary>
        protected ContainerLock(DataReference container)
        {
            Monitor.Enter(container);
            _container = container;
        }

        /// <summary>
        /// Releases the container's monitor once.
        /// </summary>
        public void Dispose()
        {
            if (_container != null)
            {
                Monitor.Exit(_container);
                _container = null;
            }
        }
    }

    /// <summary>
    /// Lock held while reading a container's values.
    /// </summary>
    public class ContainerReadLock : ContainerLock
    {
        /// <summary>
        /// Locks the container until Dispose.
        /// </summary>
        public ContainerReadLock(DataReference container) : base(container)
        {
        }
    }

    /// <summary>
    /// Lock held while writing a container's values.
    /// </summary>
    public class ContainerWriteLock : ContainerLock
    {
        /// <summary>
        /// Locks the container until Dispose.
        /// </summary>
        public ContainerWriteLock(DataReference container) : base(container)
        {
        }
    }
}
