using System;

namespace FileManager.Core.Exceptions
{
    /// <summary>
    /// A storage lookup failed; the cause is kept as the inner exception.
    /// </summary>
    public class StorageException : Exception
    {
        public StorageException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
