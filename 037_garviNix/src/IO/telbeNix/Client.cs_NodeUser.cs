/*
 * Holds a username and timestamp and converts them to and from dynamic key/value form, so a
 * NodeUser can round-trip through an ExpandoObject.
 */
using System;
using System.Dynamic;

namespace garviNix.IO.telbeNix
{
    public class NodeUser
    {
        public string username { get; set; }
        public DateTime on { get; set; }

        public NodeUser()
        {
        }

        public NodeUser(string username, DateTime date)
        {
            this.username = username;
            this.on = date;
        }

        /// <summary>
        /// Walks data as key/value pairs and ignores unknown keys; the "on" value must be a string
        /// DateTime.Parse accepts, or the constructor throws.
        /// </summary>
        public NodeUser(dynamic data)
        {
            foreach(var property in data)
            {
                if(property.Key == "username")
                {
                    username = property.Value;
                }
                else if(property.Key == "on")
                {
                    on = DateTime.Parse(property.Value);
                }
            }
        }

        public dynamic ToDynamic()
        {
			dynamic user = new ExpandoObject();
            // A null username is left out of the expando, while "on" is always written, as
            // DateTime's default if never set.
            if (username != null)
            {
                user.username = this.username;
			}
            user.on = this.on.ToString();

			return user;
        }
    }
}
