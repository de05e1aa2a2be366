/*
 * Holds a team's display name and identifier, and shows only the name when printed as text.
 */
using Newtonsoft.Json;

namespace garviNix.IO.telbeNix
{
	public class Team
	{
		public string Name { get; set; }
		public string ID { get; set; }

		public Team(string name, string Id)
		{
			Name = name;
			ID = Id;
		}

		public override string ToString()
		{
			return Name;
		}
	}

}//end nameSpace garviNix.IO.telbeNix
