/*
 * Names the storage kinds a node or project can be tagged with.
 */
namespace garviNix.IO.telbeNix
{
    public enum StorageType
    {
        Any,
        EFS,
        MongoDB
    }
}
