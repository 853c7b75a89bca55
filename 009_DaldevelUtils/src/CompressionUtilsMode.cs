/*
 * Names a compression format; GZip is its only member.
 */
namespace Daldevel.Utils
{
    public enum CompressionUtilsMode
    {
        GZip
    }
}
