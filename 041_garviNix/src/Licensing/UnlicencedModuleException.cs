/*
 * Exception type that adds an optional module name to the standard message, inner-exception and
 * serialization constructors of Exception.
 */
using System;
using System.Reflection;

namespace garviNix.Licensing
{
    public class UnlicencedModuleException : Exception
    {
        /// <summary>
        /// Only the constructor taking a message and a module string sets this, and callers cannot
        /// assign it afterwards; every other constructor leaves it null.
        /// </summary>
        public string Module { get; private set; }

        public UnlicencedModuleException() { }
        public UnlicencedModuleException(string message) : base(message) { }
        public UnlicencedModuleException(string message, string module) : base(message) 
        {
            this.Module = module;
        }
        public UnlicencedModuleException(string message, Exception inner) : base(message, inner) { }
        protected UnlicencedModuleException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
