using System;
using System.Linq;
using System.Text;

namespace lordaLio.Formatters
{
    /// <summary>
    /// Definitions for the <code>ForwardStringSepEscWriter</code> serialized stream type.
    /// </summary>
    [Versioning("Diabolo", "1.0.0.0", Tested = true,
     LastModified = "30/08/2013",
     Contact = "dev@vendor.example",
     Url = "http://www.vendor.example")]
    public sealed class ForwardStringSepEscWriter : ListEntry
    {
        /// <summary>
        /// Separator and escape are taken as strings and not checked for length here, unlike the
        /// reader.
        /// </summary>
        private string Separator;
        private string Escape;
        private StringBuilder outputStringBuilder;
        readonly StringBuilder tempReplaceStringBuilder;
        string escEsc;
        string escSep;

        /// <summary>
        /// Construct the Writer that uses provided separator and escapes it with the given proposed escape.
        /// </summary>
        /// <param name="separator">The separator character.</param>
        /// <param name="escape">The escape character.</param>
        public ForwardStringSepEscWriter(string separator, string escape)
        {
            Escape = escape;
            Separator = separator;
            outputStringBuilder = null;
            // With escape "\\" and separator ",", escEsc is "\\\\" and escSep is "\\,".
            escEsc = Escape + Escape;
            escSep = Escape + Separator;
            tempReplaceStringBuilder = new StringBuilder();
        }

        /// <summary>
        /// Closing and disposial method.
        /// </summary>
        public override void CloseAndDispose()
        {
            if (outputStringBuilder != null)
            {
                outputStringBuilder.Length = 0;
            }
            outputStringBuilder = null;
            if (tempReplaceStringBuilder != null)
            {
                tempReplaceStringBuilder.Length = 0;
            }
            Separator = null;
            Escape = null;
            outputStringBuilder = null;
            escEsc = null;
            escSep = null;
        }

        /// <summary>
        /// Write this string into the input serialization stream.
        /// </summary>
        /// <param name="entryString">String to write.</param>
        /// <exception cref="InvalidOperationException">Escape character is equal to separator character, and current line contains the separator. Invalid input cannot continue.</exception>
        public override void WriteLine(string entryString)
        {
            // Uses the same rule as the reader: equal escape and separator means no escaping, so
            // any separator inside an entry could not be read back and is rejected.
            bool doEscaping = (Escape != Separator);
            if (!doEscaping && entryString.Contains(Separator))
            {
                throw new InvalidOperationException("Escape character is equal to separator character, and current line contains the separator. Invalid input cannot continue.");
            }
            // Escapes are doubled before separators are escaped; in the reverse order the escapes
            // just added in front of separators would be doubled too. For example, "a,b\\" becomes
            // "a\\,b\\\\".
            if (doEscaping && entryString.Contains(Escape))
            {
                tempReplaceStringBuilder.Length = 0;
                tempReplaceStringBuilder.Append(entryString);
                tempReplaceStringBuilder.Replace(Escape, escEsc);
                entryString = tempReplaceStringBuilder.ToString();
            }
            if (doEscaping && entryString.Contains(Separator))
            {
                tempReplaceStringBuilder.Length = 0;
                tempReplaceStringBuilder.Append(entryString);
                tempReplaceStringBuilder.Replace(Separator, escSep);
                entryString = tempReplaceStringBuilder.ToString();
            }
            // The separator goes between entries only, never before the first or after the last.
            // Writing "a" and then "b" gives "a,b".
            if (outputStringBuilder == null)
            {
                outputStringBuilder = new StringBuilder();
                outputStringBuilder.Append(entryString);
            }
            else
            {
                outputStringBuilder.Append(Separator);
                outputStringBuilder.Append(entryString);
            }
        }

        /// <summary>
        /// Returns the interior of the class. Note that this is still maintained a string builder object, and this doe
        /// snot make any copies.
        /// </summary>
        /// <returns>A reference to <code>this</code> inner string builder.</returns>
        public override StringBuilder GetOutputStringBuilder()
        {
            // Before the first WriteLine a fresh empty builder is returned, so changes made to it
            // are not kept by the writer.
            return (outputStringBuilder == null) ? new StringBuilder() : outputStringBuilder;
        }

        /// <summary>
        /// Legacy compatibility method. This is a writer only serialized stream.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use WriteLine - Always on this method call.</exception>
        public override string this[int index]
        {
            get { throw new NotImplementedException("Stream is forward only use WriteLine"); }
            set { throw new NotImplementedException("Stream is forward only use WriteLine"); }
        }

        /// <summary>
        /// Legacy compatibility method.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use WriteLine - Always on this method call.</exception>
        public override int CurrentIndex
        {
            get { throw new NotImplementedException("Stream is forward only use WriteLine"); }
            set { throw new NotImplementedException("Stream is forward only use WriteLine"); }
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
        /// <exception cref="NotImplementedException">Use WriteLine method instead</exception>
        public override void Add(string entry)
        {
            throw new NotImplementedException("Use WriteLine method instead");
        }

        /// <summary>
        /// Read this line from the stream upto endline.
        /// </summary>
        /// <param name="dxxFileLine">This line in the stream, up to the EOL.</param>
        /// <param name="proposedIndex">The index to assign for the new line.</param>
        /// <returns>True if found, else false</returns>
        /// <exception cref="NotImplementedException">Use WriteLine method instead.</exception>
        internal override bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException("Use WriteLine method instead");
        }

    }
}
