/*
 * Attribute that records authorship metadata on a code element. Author and creation date are
 * required constructor arguments; Url, Contact and Remarks are optional named properties. All of
 * them are plain strings, kept as given without format checks.
 */
using System;

namespace zenraVio
{
    /// <summary>
    /// AttributeTargets.All lets it decorate any element, including this class itself;
    /// AllowMultiple keeps its default of false.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [CreatedBy("Jane Doe", "14/07/06", Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
    public class CreatedByAttribute : Attribute
    {
        private string author;                  // Creator's name
        private string creationDate;            // Creation date
        private string url;                     // URL for the object
        private string contact;                 // Contact for the object
        private string remarks;

        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        public string CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Contact
        {
            get { return contact; }
            set { contact = value; }
        }

        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }

        public CreatedByAttribute(string author, string creationDate)
        {
            this.creationDate = creationDate;
            this.author = author;
        }
    }
}
