/*
 * Turns a string into Base64 text of its raw Deflate-compressed UTF-8 bytes and back again, so
 * Decompress(Compress(s)) returns s.
 */
using System;
using System.IO;
using System.IO.Compression;


namespace zenraVio.Compression
{
	public class CompressionManager
	{
		private static CompressionManager	m_Instance = null;

		public static CompressionManager Instance
		{
			get{ return m_Instance; }
		}

		private CompressionManager()
		{
		}

		static CompressionManager()
		{
			m_Instance	= new CompressionManager();
		}

		public string Compress( string uncompressedString )
		{
			byte[]	compressedBytes = null;

			using ( var uncompressedStream = new MemoryStream( System.Text.Encoding.UTF8.GetBytes( uncompressedString ) ) )
			{
				var	compressedStream = new MemoryStream();
				// The true argument keeps compressedStream open after the compressor is disposed.
				// Disposing it flushes the last block before ToArray reads the bytes.
				using( var compressorStream = new DeflateStream( compressedStream, CompressionLevel.Fastest, true ) )
				{
					uncompressedStream.CopyTo( compressorStream );
				}
				compressedBytes = compressedStream.ToArray();
			}
			return Convert.ToBase64String( compressedBytes );
		}

		/// <summary>
		/// Input that is not valid Base64 makes FromBase64String throw before any inflating starts.
		/// </summary>
		public string Decompress( string compressedString )
		{
			byte[]	decompressedBytes = null;

			using ( var compressedStream = new MemoryStream( Convert.FromBase64String( compressedString ) ) )
			{
				using( var decompressorStream = new DeflateStream( compressedStream, CompressionMode.Decompress ) )
				{
					using ( var decompressedStream = new MemoryStream() )
					{
						decompressorStream.CopyTo( decompressedStream );
						decompressedBytes = decompressedStream.ToArray();
					}
				}
			}
			return System.Text.Encoding.UTF8.GetString( decompressedBytes );
		}
	}
}
