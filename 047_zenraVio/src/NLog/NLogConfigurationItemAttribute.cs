/*
 * Empty marker attribute: it carries no data, so only its presence matters.
 */
using System;

namespace zenraVio.NLog
{
    public class NLogConfigurationItemAttribute : Attribute
    {
        public NLogConfigurationItemAttribute()
        {
        }
    }
}
