using System;
using System.Threading.Tasks;

namespace Authentic.Utile.Collections
{
    /// <summary>
    /// Disposable because an enumeration in progress may need to be stopped and released.
    /// </summary>
    public interface IActiveEnumeration : IDisposable
    {
        /// <summary>
        /// The callback receives a flag about how the enumeration finished.
        /// </summary>
        void OnCompleted(Action<bool> onCompleted);

        /// <summary>
        /// Returns a task so callers can await the running enumeration.
        /// </summary>
        Task BeginEnumeration();

        void EndEnumeration();

        bool IsEnumerating { get; }

        bool IsCompleted { get; }

        bool HasBeenBroken { get; }

        /// <summary>
        /// True if, and only if, the enumeration is completed and no break has has occured.
        /// </summary>
        bool HasBeenEnded { get; }

        /// <summary>
        /// True if, and only if, the enumeration either is ending (but has not completed) 
        /// or has ended (has completed without break).
        /// </summary>
        bool IsEnded { get; }

        /// <summary>
        /// True if, and only if, the enumeration has been ended but has not completed.
        /// </summary>
        bool IsEnding { get; }

        int CurrentIndex { get; }

        /// <summary>
        /// Settable so callers can share a lock object with the enumeration.
        /// </summary>
        object SyncRoot { get; set; }
    }
}
