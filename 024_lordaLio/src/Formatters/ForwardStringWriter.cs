using System;
using System.Linq;
using System.Text;

namespace lordaLio.Formatters
{
    /// <summary>
    /// Definitions for the <code>ForwardStringWriter</code> serialized stream type.
    /// </summary>
    [Versioning("Diabolo", "1.0.0.0", Tested = true,
     LastModified = "30/08/2013",
     Contact = "dev@vendor.example",
     Url = "http://www.vendor.example")]
    public sealed class ForwardStringWriter : ListEntry
    {
        /// <summary>
        /// Text is written as it comes, with no separators or escaping.
        /// </summary>
        private StringBuilder outputStringBuilder;
        /// <summary>
        ///  Construct an empty writer.
        /// </summary>
        public ForwardStringWriter()
        {
            outputStringBuilder = new StringBuilder();
        }

        /// <summary>
        /// Close and dispose standard method.
        /// </summary>
        public override void CloseAndDispose()
        {
            // After this call every Write throws, because the builder is null.
            outputStringBuilder = null;
        }

        /// <summary>
        /// Writes a value to outputstringBuilder.
        /// </summary>
        /// <param name="value">The value to write, char.</param>
        public override void Write(char value)
        {
            outputStringBuilder.Append(value);
        }

        /// <summary>
        /// Writes a string to outputstringBuilder.
        /// </summary>
        /// <param name="value">value</param>
        public override void Write(string value)
        {
            outputStringBuilder.Append(value);
        }

        /// <summary>
        /// Legacy compatibility method - will never be implemented, use <code>Write</code> instead.
        /// </summary>
        /// <param name="entryString">An irrelevant input string.</param>
        /// <exception cref="NotImplementedException">Use Write method</exception>
        public override void WriteLine(string entryString)
        {
            throw new NotImplementedException("Use Write method");
        }

        /// <summary>
        /// Returns the inner <code>string builder</code> object of the serialization stream, not a copy.
        /// </summary>
        /// <returns>The inner string builder.</returns>
        public override StringBuilder GetOutputStringBuilder()
        {
            // This hands out the live builder; whatever the caller changes shows up in later
            // output.
            return outputStringBuilder;
        }

        /// <summary>
        /// Legacy compatibility method. This is a writer only serialized stream.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use Write - Always on this method call.</exception>
        public override string this[int index]
        {
            get { throw new NotImplementedException("Stream is forward only use Write"); }
            set { throw new NotImplementedException("Stream is forward only use Write"); }
        }
        /// <summary>
        /// Legacy compatibility method.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use Write - Always on this method call.</exception>
        public override int CurrentIndex
        {
            get { throw new NotImplementedException("Stream is forward only use Write"); }
            set { throw new NotImplementedException("Stream is forward only use Write"); }
        }
        /// <summary>
        /// Get the total size of the stream.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use IsEOF - Always on this method call.</exception>
        public override int Count
        {
            get { throw new NotImplementedException("Stream is forward only use IsEOF"); }
        }

        /// <summary>
        /// Legacy compatibility to write only method
        /// </summary>
        /// <param name="entry"> the string to add to the serialization stream</param> 
        /// <exception cref="NotImplementedException">Use Write method instead.</exception>
        public override void Add(string entry)
        {
            throw new NotImplementedException("Use Write method instead");
        }

        /// <summary>
        /// Legacy compatibility method, use the <code>Write()</code> instead.
        /// </summary>
        /// <param name="dxxFileLine">This line in the stream, up to the EOL.</param>
        /// <param name="proposedIndex">The index to assign for the new line.</param>
        /// <returns>True if found, else false</returns>
        /// <exception cref="NotImplementedException">Use Write method instead.</exception>
        internal override bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException("Use Write method instead");
        }

    }
}
