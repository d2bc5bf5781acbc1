/*
 * Returns the text after a name's last closing parenthesis, e.g. "(a)Tool" gives "Tool".
 */
namespace NCCustomizer.Core.Helpers
{
    internal class RegexHelper
    {
        public static string GetDisplayName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            // Without any ')', LastIndexOf gives -1, so index becomes 0 and the whole name is
            // kept.
            int index = name.LastIndexOf(')') + 1;
            string displayName = name.Substring(index, name.Length - index);

            return displayName;
        }
    }
}
