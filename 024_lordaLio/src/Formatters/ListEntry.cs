using System;
using System.IO;
using System.Text;

namespace lordaLio.Formatters
{
    /// <summary>
    /// The <code>ListEntry</code> class provides the serialization capability of the whole program.
    /// It does provide random access, and sequential access. It is also able to read from disk a serialized
    /// image of a reader input stream, and produces in RAM or from memory writer or from memory reader the serialized stream.
    /// See the concrete classes for full regţs using the following way of programming technique (example we would use a concrete type of reader stream):
    /// 1. Create the reader attached to your stream (if was disk persisted then:)<code>
    /// reader = new DiskStringReader("myserializedstreamfile");</code> or if a memory serialized stream was given, then:<code>
    /// reader =  new ForwardStringReader("input serialized data");</code>
    /// <br></br>2. Immediately use the reader to open the file with<code>
    /// reader.OpenForRead("myserializedstreamfile");</code>
    /// <br></br>3. Use the reader access methods to access the data, see the slicific access methods and their helpers.
    /// <br></br>4. Remember to Close and dispose of the reader - <code>reader.CloseAndDispose();</code>
    /// This typeof operation is used to initalize a TypeFormatter from serialized stream, and to initialize
    /// serialized stream from the map of the indexed types.
    /// </summary>
    [Versioning("Diabolo", "1.0.0.0", Tested = true,
     LastModified = "10/11/06",
     Contact = "dev@vendor.example",
     Url = "http://www.vendor.example",
     Remarks = "Developed by: Dev One, Design: Designer Two, Dev One, Designer Three"
     )]
    public abstract class ListEntry
    {
        /// <summary>
        /// Every operation below throws by default; each concrete stream overrides only the subset
        /// that suits its direction and access mode.
        /// </summary>
        public ListEntry() { }

        /// <summary>
        /// Legacy access compatibility information, used by <code>DiskStreringReader</code> concrete class.
        /// </summary>
        /// <param name="stream">An input file stream to associate with reader class.</param>
        public virtual void SetStream(StreamReader stream)
        {
        }

        /// <summary>
        /// Legacy access compatibility information, used by <code>DiskStreringReader</code> concrete class.
        /// </summary>
        /// <param name="stream">An output file stream to associate with writer class.</param>
        public virtual void SetStream(StreamWriter stream)
        {
        }

        /// <summary>
        /// Must be overriden, to handle serialization, as disposing has different semantincs for the reader and for the writer
        /// classes.
        /// </summary>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual void CloseAndDispose()
        {
            // A subclass that forgets to override this throws when it is disposed, instead of
            // silently doing nothing.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get or set a string that is currently in the serialized data input, referenced by index from the start. The string is in the input quoted serialized stream, this index does not address the index of the individual data element. For that use the individual data access methods.
        /// </summary>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual string this[int index]
        {
            // Random access by index is optional. The forward-only streams leave it throwing, so
            // callers must know which concrete type they hold.
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Close and clear all the contents from this stream.
        /// </summary>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual void Clear()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Append the given string to the end of the stream. This has semantic of serialized data and string format must be adhered to.
        /// Otherwise the access method throws as soon <code>ValidTypes.X.Load()</code> method call is made.
        /// </summary>
        /// <param name="entry"> A string to append.</param>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual void Add(string entry)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Get the count of valid elements in the serialized stream. 
        /// If your using the <code>Clear()</code> this call is the authorative way of getting the amount of entries 
        /// in the serialized stream.
        /// </summary>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual int Count
        {
            // Some streams take this as characters and others as entries, while the forward-only
            // ones throw here.
            get { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Sets the current position in the stream that is being read from. 
        /// This does guard against index overflow.
        /// </summary>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual int CurrentIndex
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        /// <summary>
        /// This method should not be called, anymore. This is legacy, and was used to link the current data element 
        /// under access to the serialized object found from the serialized stream.
        /// </summary>
        /// <param name="dxxFileLine">The line under access.</param>
        /// <param name="proposedIndex">The proposed index as input, and the new index as an output.</param>
        /// <returns>True if all went well, otherwise false.</returns>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        internal virtual bool GetMoveString(ref string dxxFileLine, ref int proposedIndex)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Determines if there is valid element read ahead in the input stream.
        /// </summary>
        /// <returns>True if EOF, else false.</returns>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual bool IsEOF()
        {
            // Only readers give meaning to this; writers keep the throwing default.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Opens this serialization stream to a serialization stream reader, and reads a whole line.
        /// </summary>
        /// <returns>A stream string upto the EOL.</returns>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual string ReadLine()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens this serialization stream to a serialization stream writr, and writes a line.
        /// </summary>
        /// <param name="line">The string to write on EOL.</param>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual void WriteLine(string line)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get the active string builder of this serialized stream. This includes all that is written so far to this stream,
        /// if any.
        /// </summary>
        /// <returns>String builder that can be copied.</returns>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual StringBuilder GetOutputStringBuilder()
        {
            // Writers either hand out their inner builder or a new empty one; callers must not
            // count on a copy.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Read one character, but also move current position forward.
        /// </summary>
        /// <returns>The read character.</returns>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual char Read()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Read a character without moving the position.
        /// </summary>
        /// <returns>Character read from the stream, a real value..</returns>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual char Peek()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes one value into the serialized stream.
        /// </summary>
        /// <param name="value">Value to write.</param>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual void Write(char value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes a string into the serialized stream.
        /// </summary>
        /// <param name="value">The string to write.</param>
        /// <exception cref="NotImplementedException">This method in base class generates not implemented exception.</exception>
        public virtual void Write(string value)
        {
            throw new NotImplementedException();
        }

    }
}
