/*
 * Exception thrown to unwind a worker when the user cancels; callers catch it by type to tell a
 * cancellation apart from a failure.
 */
using System;
using System.Runtime.Serialization;

namespace Metabolomics.SharedFiles
{
    [Serializable]
    class ProcessCanceledException : Exception
    {
        public ProcessCanceledException()
        {
        }

        public ProcessCanceledException(string message) : base(message)
        {
        }

        public ProcessCanceledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that goes with the Serializable attribute.
        /// </summary>
        protected ProcessCanceledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
