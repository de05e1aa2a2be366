namespace zenraVio.References
{
  using System;
  using System.IO;
  using System.Reflection;

  /// <summary>
  /// Resolves assemblies the runtime cannot find by loading them from resources embedded in this
  /// assembly.
  /// </summary>
  public class DllsLoader
  {
    private static DllsLoader m_Instance;

    /// <summary>
    /// Returns the singleton instance of the class
    /// </summary>
    public static DllsLoader Instance
    {
      get
      {
        return m_Instance;
      }
    }

    /// <summary>
    /// A static constructor runs once per application domain, before the type is first used, so the
    /// resolver is hooked exactly once. Calling the empty ActivateLoader is enough to make that
    /// happen.
    /// </summary>
    static DllsLoader()
    {
      m_Instance = new DllsLoader();

      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(DllsResolver);
    }

    /// <summary>
    /// Reads bytes from a stream and stores in a byte array
    /// </summary>
    /// <param name="streamInput">Input stream</param>
    /// <returns>Stream of bytes</returns>
    private static byte[] ReadBytesFromStream(Stream streamInput)
    {
      if (streamInput == null)
      {
        return new byte[0];
      }

      // A stream that cannot seek has no known length, so the buffer starts empty and grows as
      // data is read.
      int capacity = streamInput.CanSeek ? ((int) streamInput.Length) : 0;
      byte[] buffer = new byte[0x1000];
      int bytesRead = 0;
      MemoryStream stream = null;

      try
      {
        using (stream = new MemoryStream(capacity))
        {
          bytesRead = 0;
          buffer = new byte[0x1000];
          do
          {
            // Read returns 0 only at end of stream. The final zero-length write is harmless and
            // ends the loop.
            bytesRead = streamInput.Read(buffer, 0, buffer.Length);
            stream.Write(buffer, 0, bytesRead);
          }
          while (bytesRead != 0);

          return stream.ToArray();
        }
      }
      catch (Exception e)
      {
        Utilities.GetExceptionMsg(e);
        return null;
      }
      finally 
      {
        if (stream != null)
        {
          stream.Close();
        }
      }
    }

    /// <summary>
    /// Load the library from the resource
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="args">Arguments</param>
    /// <returns>The loaded assembly, or null if it is not embedded</returns>
    private static Assembly DllsResolver(object sender, ResolveEventArgs args)
    {
      if (args == null)
      {
        return null;
      }

      if (args.Name.Trim().Length == 0)
      {
        return null;
      }

      AssemblyName name = new AssemblyName(args.Name);

      if (name == null)
      {
        return null;
      }

      Assembly expCallingAssembly = Assembly.GetExecutingAssembly();

      if (expCallingAssembly == null)
      {
        return null;
      }

      Stream streamInput = null;
      // The resource name is the namespace prefix plus the simple assembly name, e.g. a request
      // for "Foo, Version=..." looks for "zenraVio.References.Foo.dll".
      string strResourceName = "zenraVio.References." + name.Name + ".dll";

      try
      {
        using (streamInput = expCallingAssembly.GetManifestResourceStream(strResourceName))
        {
          // Returning null tells the runtime this handler has no match, so other handlers or the
          // normal load failure follow.
          return (streamInput != null) ? Assembly.Load(ReadBytesFromStream(streamInput)) : null;
        }
      }
      catch (Exception e)
      {
        Utilities.GetExceptionMsg(e);
        return null;
      }
      finally
      {
        if (streamInput != null)
        {
          streamInput.Close();
        }
      }
    }

    /// <summary>
    /// Keep in charge the singleton
    /// </summary>
    public void ActivateLoader()
    {
    }
  }
}
