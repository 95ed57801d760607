/*
 * Exceptions for a C++ module that fails to load. The base type carries a message and an optional
 * inner cause. The handler variant adds a third exception, raised while the first one was being
 * handled. That nested exception survives serialization under the key NestedException:
 * GetObjectData writes it and the protected constructor reads it back. ToString lays out the
 * primary and nested exceptions between start and end marker lines.
 */
using System;
using System.Security;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace CrtImplementationDetails
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        /// <summary>
        /// Constructor used for deserializing objects
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Streaming context</param>
        protected ModuleLoadException(SerializationInfo info, 
            StreamingContext context)
            : base(info, context) 
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders are {0} runtime type, {1} Message, {2} InnerException text and {3}
        /// NestedException text; the marker lines print even when a section is empty.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n" +
		    "--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private Exception nestedException;

        /// <summary>
        /// Constructor used for deserializing objects
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Streaming context</param>
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, 
            StreamingContext context)
            : base(info, context) 
        {
            // Reads the key that GetObjectData writes, so renaming either side stops the nested
            // exception from coming back on deserialization.
            this.NestedException = (Exception) info.GetValue( "NestedException", typeof( Exception ) );
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public Exception NestedException
        {
            get { return nestedException; }
            set { nestedException = value; }
        }

        public override string ToString()
        {
            // A null inner or nested exception becomes an empty string. With message "load failed"
            // and no inner exception, the primary section is a blank line between its markers.
            string innerExceptionString = (InnerException == null) ? String.Empty : InnerException.ToString();
            string nestedExceptionString = (NestedException == null) ? String.Empty : NestedException.ToString();
            return String.Format(formatString, GetType(), Message ?? (String.Empty), innerExceptionString ?? (String.Empty), nestedExceptionString ?? (String.Empty));
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", this.NestedException, typeof(Exception));
        }
    }
}
