// Stand-in for the obfuscator's hidden string table. The code's hidden strings are not in the sources and
// are not decoded here: every member returns null, so work that needs one of them fails where the string is used.
// It is referenced privately (PrivateAssets="all") by the assemblies that call it, so its namespaces do not reach their users at compile time, as the obfuscator's injected table would not.
namespace Localization
{
    public static class StringTable
    {
        public static string Text14() => null;
    }
}
