/*
 * Adapts Portal to the ITranslate interface by forwarding both calls to whatever Portal.Imp holds
 * at call time, so a host that replaces Imp later is still used.
 */
using zenraVio;

namespace gartaNix
{
    [CreatedBy("Jane Doe", "12/09/06", Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
    public class PortalTranslation : ITranslate
    {
        public PortalTranslation()
        {
        }

        public string TM(string messageToTranslate)
        {
            return Portal.Imp.TM(messageToTranslate);
        }

        public string UnTranslate(string messageToUntranslate)
        {
            return Portal.Imp.UnTranslate(messageToUntranslate);
        }

    }
}
