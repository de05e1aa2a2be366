/*
 * Pairs a file path with its hash string, using the property names of the JSON sample shown below.
 */
namespace zenraVio.Files
{
	//  [{"file":"TelbeNixd/sentence_values.xml","hash":"f13d4db13820b7b5fd66f82426ddf6e7c59fc5c5266dcc68a61583eca679207b"},
	//  {"file":"it/GALVATEC4Shared.sl_s","hash":"709d2f26be2fe3ef09eb3b70eef7b3181b0aec2cb38ada729141820b96f78e74"}]
	public class FileChecksum
	{
		public string file { get; set; }
		public string hash { get; set; }
	}
}
