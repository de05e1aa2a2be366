using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    // Summary:
    //     Properties of a garviNix drawing.
    public class DrawingProperties : ICloneable
    {
        /// <summary>
        /// Custom property names are compared ignoring case.
        /// </summary>
        private Dictionary<String, String> customProperties = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);

        // Summary:
        //     Initializes a new instance of the DrawingProperties type.
        public DrawingProperties()
        {
            // This assignment replaces the dictionary created by the field initializer.
            customProperties = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
            Title = string.Empty;
            Author = string.Empty;
            Subject = string.Empty;
            KeyWords = string.Empty;
            Comments = string.Empty;
            LastSavedBy = string.Empty;
            RevisionNumber = string.Empty;
            HyperLink = string.Empty;
        }

        /// <summary>
        /// Gets or sets the title of this drawing.
        /// </summary>
        public String Title { get; set; }
        
        /// <summary>
        /// Gets or sets the author of the node.
        /// </summary>
        public String Author { get; set; }
        
        /// <summary>
        /// Gets or sets the subject of the node.
        /// </summary>
        public String Subject { get; set; }
        
        /// <summary>
        /// Gets or sets the key words associate with the node.
        /// </summary>
        public String KeyWords { get; set; }
        
        /// <summary>
        /// Gets or sets comments.
        /// </summary>
        public String Comments { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the person last saving the node.
        /// </summary>
        public String LastSavedBy { get; set; }

        /// <summary>
        /// Gets or sets the revision number of the node.
        /// </summary>
        public String RevisionNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the hyperlink base associate with the node.
        /// </summary>
        public String HyperLink { get; set; }
        
        /// <summary>
        /// Gets a list of the names of all custom properties available.
        /// </summary>
        public IEnumerable<String> CustomPropertyNames()
        {
            return (from p in customProperties 
                    orderby p.Key
                    select p.Key);
        }

        /// <summary>
        /// Gets a custom property value by its name.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The current value of the property or null if the property could not be found.</returns>
        public String GetCustomProperty(String propertyName)
        {
            if (customProperties.ContainsKey(propertyName))
            {
                return customProperties[propertyName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a custom property
        /// </summary>
        /// <param name="propertyName">The name of the property to update.</param>
        /// <param name="propertyValue">The new value for the property</param>
        public void SetCustomProperty(String propertyName, String propertyValue)
        {
            // A null name throws here, a blank or whitespace-only name is ignored, and a null
            // value never overwrites an existing value.
            if (String.IsNullOrEmpty(propertyName.Trim()) || propertyValue == null)
            {
                return;
            }
            customProperties[propertyName] = propertyValue;
        }

        /// <summary>
        /// Remove the custom proeprty.
        /// </summary>
        public void RemoveCustomProperty(String propertyName)
        {
            if (customProperties.ContainsKey(propertyName))
            {
                customProperties.Remove(propertyName);
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public object Clone()
        {
            DrawingProperties copy = new DrawingProperties();
            copy.Author = this.Author;
            copy.Comments = this.Comments;
            copy.HyperLink = this.HyperLink;
            copy.KeyWords = this.KeyWords;
            copy.LastSavedBy = this.LastSavedBy;
            copy.RevisionNumber = this.RevisionNumber;
            copy.Subject = this.Subject;
            copy.Title = this.Title;
            foreach (var item in customProperties)
            {
                copy.customProperties[item.Key] = item.Value;
            }

            return copy;
        }

    }
}
