/*
 * Adds a StreamWriter extension that writes a line only when the caller's condition is true, so
 * output lines can be switched on or off inline.
 */
namespace NCCustomizer.Core.Helpers
{
    using System.IO;

    internal static class StreamWriterExtensions
    {
        public static void WriteLineEx(this StreamWriter sw, string str, bool condition)
        {
            if (condition)
            {
                sw.WriteLine(str);
            }
        }
    }
}
