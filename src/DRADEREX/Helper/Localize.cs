/*
 * Holds one static string-to-string dictionary, null until assigned, shared app-wide.
 */
using System.Collections.Generic;

namespace Draderex.Helper
{
    public class Localize
    {
        public static Dictionary<string, string> resourceStrings;
    }
}
