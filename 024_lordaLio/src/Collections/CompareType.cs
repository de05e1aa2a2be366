/*
 * Selects whether entries are compared by key alone or by key and value.
 */
namespace lordaLio.Collections
{
    public enum CompareType
    {
        KeyAndValue,
        Key,
    }
}
