using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Set of tags in which letter case is ignored, so "Wall" and "wall" count as one tag.
	/// </summary>
	public class TagContainer : ITagable
	{
		public void AddTag(string tag)
		{
			if (!this.tags.Contains(tag))
			{
				this.tags.Add(tag);
			}
		}

		public void DeleteTag(string tag)
		{
			this.tags.Remove(tag);
		}

		public void ClearTags()
		{
			this.tags.Clear();
		}

		/// <summary>
		/// "*" matches any run of characters and the whole tag must match, e.g. "w*" matches "Wall"
		/// but not "aWall". Other regex characters in the tag are not escaped.
		/// </summary>
		public bool HasTag(string tag)
		{
			if (tag.Contains("*"))
			{
				string regexText = String.Format("^{0}$", tag.Replace("*", ".*"));
				return this.tags.Any(t => Regex.IsMatch(t, regexText, RegexOptions.IgnoreCase));
			}
			else
			{
				return this.tags.Contains(tag);
			}
		}

		public IEnumerable<string> Tags()
		{
			// Returns a sorted snapshot, so changing the set does not affect a caller's copy.
			return this.tags.OrderBy(t => t).ToArray();
		}
		
		public object Clone()
		{
			var clone = new TagContainer();
			foreach (var tag in this.Tags())
			{
				clone.AddTag(tag);
			}
			
			return clone;
		}
		
		private HashSet<string> tags = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	}
}
