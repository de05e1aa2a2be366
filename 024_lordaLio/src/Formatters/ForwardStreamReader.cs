/*
 * Adapts a StreamReader to the ListEntry contract as a forward-only source: characters and lines
 * are taken in order, and the position can't be read, set or counted. The reader comes from
 * SetStream or the file-name constructor and must be in place before any read, since every read
 * goes straight to it. CloseAndDispose then releases it.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace lordaLio.Formatters
{
    //! <summary>Reader funcionality for GalvatecFormatter</summary>
    [VersioningAttribute("Diabolo", "1.0.0.0",
        Tested = true, LastModified = "23/08/2013", Contact = "dev@vendor.example", Url = "http://www.vendor.example"), 
    PublicAPI]
    public sealed class ForwardStreamReader : ListEntry
    {
        #region Private Variable

        /// <summary>
        /// Null until SetStream runs, so a read before that throws NullReferenceException.
        /// </summary>
        private StreamReader streamReader;

        #endregion

        #region Constructors

        public ForwardStreamReader()
        {
        }

        public ForwardStreamReader(string fileName)
            : this()
        {
            SetStream(new StreamReader(fileName));
        }

        #endregion

        #region ListEntry

        /// <summary>
        /// Replaces the held reader without closing the previous one; only the reader held when
        /// CloseAndDispose runs gets closed.
        /// </summary>
        public override void SetStream(StreamReader stream)
        {
            streamReader = stream;
        }

        public override bool IsEOF()
        {
            return streamReader.EndOfStream;
        }

        public override char Read()
        {
            return (char)streamReader.Read();
        }

        public override char Peek()
        {
            return (char)streamReader.Peek();
        }

        /// <summary>
        /// Returns null once the stream is used up.
        /// </summary>
        public override string ReadLine()
        {
            return streamReader.ReadLine();
        }

        public override void CloseAndDispose()
        {
            if (streamReader == null)
                return;
            streamReader.Close();
            streamReader.Dispose();
        }

        /// <summary>
        /// Indexing, position, count, Add and GetMoveString all throw, because the reader only
        /// moves forward.
        /// </summary>
        public override string this[int index]
        {
            get { throw new NotImplementedException("Stream is forward only use ReadLine"); }
            set { throw new NotImplementedException("Stream is forward only use ReadLine"); }
        }

        public override int CurrentIndex
        {
            get { throw new NotImplementedException("Stream is forward only use ReadLine"); }
            set { throw new NotImplementedException("Stream is forward only use ReadLine"); }
        }

        public override int Count
        {
            get { throw new NotImplementedException("Stream is forward only use IsEOF"); }
        }

        public override void Add(string entry)
        {
            throw new NotImplementedException("Stream is readonly");
        }

        internal override bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException("Use ReadLine method instead");
        }

        #endregion
    }
}
