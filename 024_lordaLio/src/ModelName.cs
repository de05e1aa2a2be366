/*
 * Holds a fixed model name constant.
 */
namespace lordaLio
{
    public class ModelName
    {
        public const string ModelLogInfo = "LogInfo";
    }
}
