/*
 * Marks a string property whose value, trimmed and followed by Extension, becomes the catalogue
 * file name.
 */
using System;

namespace lordaLio.BraneFen
{
    [AttributeUsage(AttributeTargets.Property,AllowMultiple=false)]
    public class CatalogueNameAttribute:Attribute
    {
        public CatalogueNameAttribute(string extension)
        {
            this.Extension = extension;
        }
        public string Extension { get; private set; }
    }
}
