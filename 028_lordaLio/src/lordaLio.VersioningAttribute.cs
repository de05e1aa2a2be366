using System;

namespace lordaLio
{
	/// <summary>
	/// Ist ein Versionsnachweis für Funktionen. Um diesen nachzuweisen,
	/// müssen die Funktionen die Eigenschaften dieses Attributes annehmen.
	///	</summary>
	[Versioning("Sam Sample", "1.0.0.1", Tested = false, LastModified = "5/10/06", Url = "www.vendor-site.example", Contact = "")]
	[AttributeUsage(AttributeTargets.All)] 
	public class VersioningAttribute : System.Attribute
	{
		private string author;
		private string version;

		/// <summary>
		/// Backs both Tested and Working, so setting either one changes the other.
		/// </summary>
		private bool tested;
		private string lastModified;
		private string url;
		private string contact;
		private string remarks;

		/// <summary>
		///  Gibt den Urheber der Funktion an.
		/// </summary>
		public string Author { get { return author; } set { author = value; } }

		/// <summary>
		///  Gibt die Version der Funktion an.
		///  Format: M.m.r.i
		///   M:   Major Revision
		///   m:   Minor Revision
		///   rev: Release
		///   i:   Interims
		/// </summary>
		public string Version { get { return version; } set { version = value; } }

		/// <summary>
		///  Gibt an ob eine Routine bereits getestetet wurde.
		/// </summary>
		public bool Tested { get { return tested; } set { tested = value; } }

		/// <summary>
		///  For backwards compatibility.
		/// </summary>
		public bool Working { get { return tested; } set { tested = value; } }
        
		/// <summary>
		///  Ort an dem ein Versionsnachweis zu erhalten ist.
		/// </summary>
		public string Url { get { return url; } set { url = value; } }

		/// <summary>
		///  Gibt eine Ansprechpartner für die Funktion an.
		/// </summary>
		public string Contact { get { return contact; } set { contact = value; } }

		/// <summary>
		/// Free-form text; nothing here parses it as a date.
		/// </summary>
		public string LastModified { get { return lastModified; } set { lastModified = value; } }
		/// <summary>
		///  Anmerkungen zum der Funktion 
		/// </summary>
		public string Remarks { get { return remarks; } set { remarks = value; } }
		// Constructor
		public VersioningAttribute(string author, string version)
		{
			// Only author and version are required here; every other property is optional and set
			// by name where the attribute is applied.
			this.version=version;
			this.author = author;

		}
	}
}
