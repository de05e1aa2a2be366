/*
 * Platform codes numbered from zero in declaration order, so reordering changes their integer
 * values.
 */
namespace garviNix.cysaRel
{
    public enum PlatformType
    {
        ACA,
        ANY,
        BOM,
        COM,
        EXP,
        MAK,
        MWC,
        RVT,
        UPD,
        VIE,
        WebApp,
        ADSK
    }
}
