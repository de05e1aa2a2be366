/*
 * Answers alias lookups by matching a value against the named alias set.
 */
using garviNix.General;

namespace lordaLio.BraneFen
{
    internal class GarviNixAliasProvider : IAlias
    {
        public string GetAlias(string setName, string value) 
            => AliasSet.GetAliasSet(setName).Match(value);
    }
}
