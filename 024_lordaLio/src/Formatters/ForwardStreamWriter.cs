/*
 * Adapts a StreamWriter to the ListEntry contract as a forward-only sink: characters, strings and
 * lines are appended in order, and nothing can be indexed, counted or added as an entry. The
 * writer comes from SetStream or from the file-name constructor, which creates or overwrites the
 * file. CloseAndDispose must run before buffered text reaches the file.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace lordaLio.Formatters
{
    //! <summary>Writer funcionality for GalvatecFormatter</summary>
    [VersioningAttribute("Diabolo", "1.0.0.0",
        Tested = true, LastModified = "29/08/2013", Contact = "dev@vendor.example", Url = "http://www.vendor.example"),
     PublicAPI]
    public sealed class ForwardStreamWriter : ListEntry
    {
        #region Private Variable

        /// <summary>
        /// Null until SetStream runs, so a write before that throws NullReferenceException.
        /// </summary>
        private StreamWriter streamWriter;

        #endregion

        #region Constructors

        public ForwardStreamWriter()
        {
        }

        public ForwardStreamWriter(string fileName)
            : this()
        {
            SetStream(new StreamWriter(fileName));
        }

        #endregion

        #region ListEntry

        public override void SetStream(StreamWriter stream)
        {
            streamWriter = stream;
        }

        /// <summary>
        /// A writer has no end to reach, so this is always false.
        /// </summary>
        public override bool IsEOF()
        {
            return false;
        }

        public override void Write(char value)
        {
            streamWriter.Write(value);
        }

        public override void Write(string value)
        {
            streamWriter.Write(value);
        }

        public override void WriteLine(string line)
        {
            streamWriter.WriteLine(line);
        }

        /// <summary>
        /// Close flushes the StreamWriter's buffer to the file; with no stream set, this does
        /// nothing.
        /// </summary>
        public override void CloseAndDispose()
        {
            if (streamWriter == null)
                return;
            streamWriter.Close();
            streamWriter.Dispose();
        }

        /// <summary>
        /// All list-style members throw; output goes only through Write and WriteLine.
        /// </summary>
        public override string this[int index]
        {
            get { throw new NotImplementedException("Stream is forward only use WriteLine"); }
            set { throw new NotImplementedException("Stream is forward only use WriteLine"); }
        }

        public override int CurrentIndex
        {
            get { throw new NotImplementedException("Stream is forward only use WriteLine"); }
            set { throw new NotImplementedException("Stream is forward only use WriteLine"); }
        }

        public override int Count
        {
            get { throw new NotImplementedException("Stream is forward only."); }
        }

        public override void Add(string entry)
        {
            throw new NotImplementedException("Use WriteLine instead.");
        }

        internal override bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException("Use WriteLine instead.");
        }

        #endregion
    }
}
