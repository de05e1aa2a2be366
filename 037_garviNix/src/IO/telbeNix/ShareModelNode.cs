/*
 * Holds one shared-model entry as five settable values with no logic of its own.
 */
namespace garviNix.IO.telbeNix
{
    public class  ShareModelNode
    {

        public string nodetype { get; set; }

        public string modelname { get; set; }

        public string modelId { get; set; }

        public string setname { get; set; }

        public bool active { get; set; }
    }
}
