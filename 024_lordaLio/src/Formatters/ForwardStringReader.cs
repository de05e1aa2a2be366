using System;
using System.Linq;

namespace lordaLio.Formatters
{
    /// <summary>
    /// Definitions for the <code>ForwardStringReader</code> legacy type.
    /// </summary>
    [Versioning(":)", "1.0.0.0", Tested = true,
     LastModified = "29/08/2013",
       Contact = "dev@vendor.example",
     Url = "http://www.vendor.example")]
    public sealed class ForwardStringReader : ListEntry
    {
        /// <summary>
        /// Position of the next character to return; it only ever moves forward, by one per Read.
        /// </summary>
        private int currentIndex;
        private string inputString;
        readonly private int inputLength;
        /// <summary>
        /// Construct a reader from the given serialized string.
        /// </summary>
        /// <param name="inputString">The input serialized string.</param>
        public ForwardStringReader(string inputString)
        {
            // A null input throws here, so a reader never exists without a string to read.
            inputLength = inputString.Length;
            this.inputString = inputString;
            currentIndex = 0;
        }

        /// <summary>
        /// Standard closing of the reader.
        /// </summary>
        public override void CloseAndDispose()
        {
            // After this call Read and Peek fail on the null string; the reader cannot be
            // reopened.
            inputString = null;
            currentIndex = 0;
        }

        /// <summary>
        /// Determines if the copy buffer has valid element to read.
        /// </summary>
        /// <returns>True if EOF, else false.</returns>
        public override bool IsEOF()
        {
            // EOF is reported once every character has been read: with length 5, IsEOF turns
            // true at index 5. An empty string reports EOF at once.
            return (currentIndex >= inputLength);
        }

        /// <summary>
        /// Read one character from the input and move the position forward.
        /// </summary>
        /// <returns>Character, a real value.</returns>
        public override char Read()
        {
            // No bounds check: reading at or past Count throws IndexOutOfRangeException from the
            // string indexer.
            return inputString[currentIndex++];
        }
        /// <summary>
        /// Reads one character from the input but keeps the position.
        /// </summary>
        /// <returns>Character, a real value.</returns>
        public override char Peek()
        {
            // Same bounds rule as Read; Peek past the end throws instead of returning a marker
            // value.
            return inputString[currentIndex];
        }
        /// <summary>
        /// Legacy compatibility method. Use <code>Read</code> instead.
        /// </summary>
        /// <returns>A never returned value, method throws exception.</returns>
        public override string ReadLine()
        {
            throw new NotImplementedException("Use read method");
        }
        /// <summary>
        /// Legacy compatibility method.
        /// </summary>
        /// <exception cref="NotImplementedException">The random access is not supported.</exception>
        public override string this[int index]
        {
            get { throw new NotImplementedException("Use read method"); }
            set { throw new NotImplementedException("Use read method"); }
        }
        /// <summary>
        /// Get the current index. Setting it is not supported.
        /// </summary>
        public override int CurrentIndex
        {
            get { return currentIndex; }
            set { throw new NotImplementedException(""); }
        }
        /// <summary>
        /// Get the size of the input data buffer. 
        /// </summary>
        public override int Count
        {
            // Count is the character length fixed at construction, not a number of entries.
            get { return inputLength; }
        }

        /// <summary>
        /// Legacy method for compatibility only.
        /// </summary>
        /// <param name="entry"></param>
        /// <exception cref="NotImplementedException">Stream is readonly</exception>
        public override void Add(string entry)
        {
            throw new NotImplementedException("Stream is readonly");
        }
        
        /// <summary>
        /// Use Read method instead.
        /// </summary>
        /// <param name="dxxFileLine">A string by reference.</param>
        /// <param name="proposedIndex">An int by reference.</param>
        /// <returns>True if found, else false.</returns>
        internal override bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException("Use Read method instead");
        }

    }
}
