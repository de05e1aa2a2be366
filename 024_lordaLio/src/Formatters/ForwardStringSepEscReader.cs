using System;
using System.Linq;
using System.Text;

namespace lordaLio.Formatters
{
    /// <summary>
    /// Definitions for the <code>ForwardStringSepEscReader</code> serialized stream type.
    /// </summary>
    [Versioning(":)", "1.0.0.0", Tested = true,
         LastModified = "29/08/2013",
         Contact = "dev@vendor.example",
         Url = "http://www.vendor.example")]
    public sealed class ForwardStringSepEscReader : ListEntry
    {
        private int currentIndex;
        private string inputString;
        readonly private int inputLength;
        readonly private char separatorChar;
        readonly private char escapeChar;
        /// <summary>
        /// Construct the reader to eat the given serialized stream string, separate the given separator and escape the given escape character.
        /// </summary>
        /// <param name="inputString">The serialized stream string.</param>
        /// <param name="separator">The attribute separator.</param>
        /// <param name="escape">The escape character.</param>
        /// <exception cref="System.IO.InvalidDataException">If escape is empty or null.</exception>
        /// <exception cref="System.IO.InvalidDataException">If escape is more than one char.</exception>
        /// <exception cref="System.IO.InvalidDataException">If separator is empty or null.</exception>
        /// <exception cref="System.IO.InvalidDataException">If separator is more than one char.</exception>
        public ForwardStringSepEscReader(string inputString, string separator, string escape)
        {
            // Separator and escape are compared as single chars later, so both must be exactly one
            // character long.
            if (string.IsNullOrEmpty(escape))
            {
                throw new System.IO.InvalidDataException("Escape string cannot be empty or null.");
            }
            if (escape.Length > 1)
            {
                throw new System.IO.InvalidDataException("Escape string should be one char only. Longer separators not supported. ");
            }
            if (string.IsNullOrEmpty(separator))
            {
                throw new System.IO.InvalidDataException("Separator string cannot be empty or null");
            }
            if (separator.Length > 1)
            {
                throw new System.IO.InvalidDataException("Separator string should be one char only. Longer separators not supported.");
            }
            // One builder is reused for every ReadLine to avoid an allocation per entry.
            stringBuilder = new StringBuilder();
            inputLength = inputString.Length;
            separatorChar = separator.ToCharArray()[0];
            escapeChar = escape.ToCharArray()[0];
            this.inputString = inputString;
            currentIndex = 0;
        }

        /// <summary>
        /// Standard closing and disposing of the reader.
        /// </summary>
        public override void CloseAndDispose()
        {
            inputString = null;
            stringBuilder.Length = 0;
            currentIndex = 0;
        }

        /// <summary>
        /// Determines if we have reached the end of the input stream
        /// </summary>
        /// <returns>True if EOF, else false.</returns>
        public override bool IsEOF()
        {
            // True once every character of the input has been consumed.
            return (currentIndex >= inputLength);
        }

        readonly private StringBuilder stringBuilder;
        /// <summary>
        /// Read a line from the inputStaring upto the stream separator or end of stream. 
        /// It starts from the current index.
        /// </summary>
        /// <returns>The unescaped entry read.</returns>
        public override string ReadLine()
        {
            // When escape equals separator no escape sequence can be told apart from a separator,
            // so escaping is switched off and every separator ends an entry.
            bool doEscaping = (escapeChar != separatorChar);
            stringBuilder.Length = 0;
            while (currentIndex < inputLength)
            {
                char inputChar = inputString[currentIndex];
                // Escape pairs are decoded while at least one character remains after the
                // current one, so a pair at the very end of the input is unescaped too.
                if ((currentIndex + 1) < inputLength)
                {
                    char ninput = inputString[currentIndex + 1];
                    if (doEscaping && inputChar == escapeChar && ninput == escapeChar)
                    {
                        stringBuilder.Append(escapeChar);
                        // Skips the second character of the pair; the shared increment below then
                        // moves past the pair as a whole.
                        ++currentIndex;
                    }
                    else if (doEscaping && inputChar == escapeChar && ninput == separatorChar)
                    {
                        stringBuilder.Append(separatorChar);
                        ++currentIndex;
                    }
                    else
                    {
                        if (inputChar == separatorChar)
                        {
                            ++currentIndex;
                            string result = stringBuilder.ToString();
                            // A trailing carriage return is dropped so that input with CRLF line
                            // ends yields the same values.
                            if (result.Length > 0 && result[result.Length - 1] == '\r')
                            {
                                return (result.Substring(0, result.Length - 1));
                            }
                            return (result);
                        }
                        stringBuilder.Append(inputChar);
                    }
                }
                else
                {
                    // At the last character only separators are recognised; escape characters are
                    // copied as they are.
                    if (inputChar == separatorChar)
                    {
                        ++currentIndex;
                        // Unlike the main branch, this return keeps any trailing carriage return.
                        return (stringBuilder.ToString());
                    }
                    else
                        stringBuilder.Append(inputChar);
                }
                ++currentIndex;
            }
            // End of input without a closing separator: the rest is returned as the final entry.
            // If nothing remains, the result is an empty string.
            string finalResult = stringBuilder.ToString();
            if (finalResult.Length > 0 && finalResult[finalResult.Length - 1] == '\r')
            {
                return (finalResult.Substring(0, finalResult.Length - 1));
            }
            return (finalResult);
        }

        /// <summary>
        /// Legacy compatibility method - will never be implemented use <code>ReadLine</code> instead.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use ReadLine - Always on this method call.</exception>
        public override string this[int index]
        {
            get { throw new NotImplementedException("Stream is forward only use ReadLine"); }
            set { throw new NotImplementedException("Stream is forward only use ReadLine"); }
        }
        /// <summary>
        /// Legacy compatibility method.
        /// </summary>
        /// <exception cref="NotImplementedException">Stream is forward only use ReadLine - Always on this method call.</exception>
        public override int CurrentIndex
        {
            get { throw new NotImplementedException("Stream is forward only use ReadLine"); }
            set { throw new NotImplementedException("Stream is forward only use ReadLine"); }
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
        /// <exception cref="NotImplementedException">Stream is readonly</exception>
        public override void Add(string entry)
        {
            throw new NotImplementedException("Stream is readonly");
        }

        /// <summary>
        /// Read this line from the stream upto endline.
        /// </summary>
        /// <param name="dxxFileLine">This line in the stream, up to the EOL.</param>
        /// <param name="proposedIndex">The index to assign for the new line.</param>
        /// <returns>True if found, else false</returns>
        /// <exception cref="NotImplementedException">Use ReadLine method instead.</exception>
        internal override bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException("Use ReadLine method instead");
        }

    }
}
