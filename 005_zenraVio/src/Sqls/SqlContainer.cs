using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace zenraVio.Sqls
{
	/// <summary>
	/// Sql class used to swap the Sql sentence for different databases of miscellaneous type fields
	/// </summary>
	public class SqlContainer
	{
		/// <summary>
		/// Gets or sets the sql.
		/// </summary>
		/// <value>The sql.</value>
		private string Sql
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlContainer" /> class.
		/// </summary>
		/// <param name="strSql">The string sql.</param>
		public SqlContainer(string strSql)
		{
			this.Sql = strSql;
		}

		/// <summary>
		/// Gets the sql display MSG.
		/// </summary>
		/// <returns>System.String.</returns>
		private string GetSqlDisplayMsg()
		{
			string strMsg = "The Sql sentence is: ";

			// With no query text the message is only the caption, without the blank lines.
			if (string.IsNullOrEmpty(this.Sql)) { return strMsg; }

			strMsg += "\n\n";

			strMsg += this.Sql;

			return strMsg;
		}

		/// <summary>
		/// Displays the SQL within file.
		/// </summary>
		private void DisplaySqlInFile()
		{
			string strMsg = GetSqlDisplayMsg();

			// Appending ".txt" to a new temp file name gives a second path, so the shell opens it
			// as text, while the empty file GetTempFileName created stays behind.
			string strFileName = Path.GetTempFileName() + ".txt";

			// AppendText creates the file when it is missing; the writer is closed before the file
			// is opened, so the text is flushed first.
			using (StreamWriter sw = File.AppendText(strFileName))
			{
				sw.Write(strMsg);
			}

			if (File.Exists(strFileName))
			{
				Process.Start(strFileName);
			}
		}

		/// <summary>
		/// Displays the SQL within message box.
		/// </summary>
		private void DisplaySqlInMessageBox()
		{
			string strMsg = GetSqlDisplayMsg();

			MessageManager.ShowMessage(Application.ProductName, messageType.Information, strMsg);
		}

		public void DisplaySql(SqlDisplayType sqlDisplayType)
		{
			// Any other display type shows nothing.
			if (sqlDisplayType == SqlDisplayType.MessageBox) { this.DisplaySqlInMessageBox(); }

			else if (sqlDisplayType == SqlDisplayType.File) { this.DisplaySqlInFile(); }
		}
	}
}
