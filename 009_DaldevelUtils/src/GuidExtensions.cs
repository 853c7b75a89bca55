/*
 * Keeps the text of Guid.Empty, computed once when the type loads.
 */
namespace Daldevel.Utils
{
    public static class GuidExtensions
    {
        public static readonly string EmptyGuidString = System.Guid.Empty.ToString();
    }
}
