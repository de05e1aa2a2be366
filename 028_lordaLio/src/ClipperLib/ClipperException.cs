/*
 * Exception type that carries only a message string and is visible only within its assembly.
 */
using System;

namespace ClipperLib
{
    internal class ClipperException : Exception
    {
        public ClipperException(string description) : base(description)
        {
        }
    }
}
