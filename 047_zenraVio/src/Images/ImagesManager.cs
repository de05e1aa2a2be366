/*
 * Icon and image helpers behind one static instance: an icon is read from an assembly's embedded
 * resource and can then be turned into a WPF ImageSource through an in-memory copy. Each helper
 * returns null instead of throwing when input is missing or a step fails, and several write the
 * error to debug output.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Media;
using zenraVio.Applications;

namespace zenraVio.Images
{
	#region IMAGES MANAGER CLASS

	public class ImagesManager
	{
		private static ImagesManager m_Instance;


		#region PRIVATE GETTERS AND SETTERS

		/// <summary>
		/// Computed again on every read; the value is not cached.
		/// </summary>
		private string CurrentAppTempDirPath
		{
			get
			{
				return GetCurrentAppTempDirPath();
			}
		}

		#endregion

		#region PUBLIC GETTERS AND SETTERS

		public static ImagesManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		#endregion

		public ImagesManager()
		{
		}

		static ImagesManager()
		{
			m_Instance = new ImagesManager();
		}

		#region PRIVATE METHODS

		/// <summary>
		/// Joins the system temp path and the product name, adding a backslash only when the temp
		/// path lacks one, so the separator is never doubled.
		/// </summary>
		private string GetCurrentAppTempDirPath()
		{
			string strReturn = System.IO.Path.GetTempPath();
			if( !strReturn.EndsWith( "\\" ) )
				strReturn += "\\";

			strReturn += System.Windows.Forms.Application.ProductName;

			return strReturn;
		}

		#endregion

		#region PUBLIC METHODS

		#region ICON STUFFS

		public Icon GetIconFromAssemblyResource( Assembly assm, string strIconResourcePath )
		{
			if( assm == null )
				return null;

			if( string.IsNullOrEmpty( strIconResourcePath ) )
				return null;

			Stream iconStream = null;

			try
			{
				iconStream = assm.GetManifestResourceStream( strIconResourcePath );
				if( iconStream == null )
					return null;

				return new Icon( iconStream );
			}
			catch( Exception ex )
			{
				string strReturnMessage = ex.Message;
				Debug.Print( strReturnMessage );
				return null;
			}
			finally
			{
				if( iconStream != null )
					iconStream.Close();
			}
		}

		public ImageSource GetImageSourceFromIcon(Icon icon)
		{
			if( icon == null )
				return null;

			try
			{
				var memory = new MemoryStream();
				icon.Save(memory);
				// Rewinds to the start after Save; otherwise BitmapFrame would read from the end
				// of the stream and find no data.
				memory.Seek(0, SeekOrigin.Begin);
				return BitmapFrame.Create(memory);
			}
			catch( Exception ex )
			{
				string strReturnMessage = Utilities.GetExceptionMsg( ex );
				Debug.Print(strReturnMessage);
				return null;
			}
		}

		public ImageSource GetIconFromAssemblyResourceAsImageSource( Assembly assm, string strIconResourcePath )
		{
			if( assm == null )
				return null;

			if( string.IsNullOrEmpty( strIconResourcePath ) )
				return null;

			Icon ic = GetIconFromAssemblyResource( assm, strIconResourcePath );
			if( ic == null )
				return null;

			return GetImageSourceFromIcon( ic );
		}

		/// <summary>
		/// Builds UpdaterProductLocalPath\UpdaterFolderName\strIconFileName without checking that
		/// the folder or file exists.
		/// </summary>
		public string GetAlroLixIconFilePath(string strIconFileName)
		{
			string folderPath = ProductManager.Instance.UpdaterProductLocalPath + @"\" + ProductManager.Instance.UpdaterFolderName;
			string filePath = folderPath + @"\" + strIconFileName;

			return filePath;
		}
		
		#endregion

		#endregion
	}

	#endregion
}
