/*
 * Helpers for telling dynamic details apart and fetching one by name. GetDynamicDetail returns
 * null when the library is not a DynamicDetailLibrary, the name is not found, or the detail is not
 * a DynamicDetail.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using System;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public static class DynamicDetailsExtensions
    {
        public static bool IsDynamic(this Detail detail)
        {
            return typeof(DynamicDetail).IsAssignableFrom(detail.GetType());
        }

        public static DynamicDetail GetDynamicDetail(this DetailLibrary library, string name)
        {
            DynamicDetailLibrary lib = library as DynamicDetailLibrary;

            if(lib == null)
            {
                return null;
            }

            return lib.GetDetail(name) as DynamicDetail;
        }
    }
}
