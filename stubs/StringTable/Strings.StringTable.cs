// Stand-in for the obfuscator's hidden string table. The code's hidden strings are not in the sources and
// are not decoded here: every member returns null, so work that needs one of them fails where the string is used.
// It is referenced privately (PrivateAssets="all") by the assemblies that call it, so its namespaces do not reach their users at compile time, as the obfuscator's injected table would not.
namespace Strings
{
    public static class StringTable
    {
        public static string GetString0() => null;
        public static string GetString1() => null;
        public static string GetString2() => null;
        public static string GetString3() => null;
        public static string GetString4() => null;
        public static string GetString5() => null;
        public static string GetString6() => null;
        public static string GetString7() => null;
        public static string GetString8() => null;
        public static string GetString9() => null;
        public static string GetString10() => null;
        public static string GetString11() => null;
        public static string GetString12() => null;
        public static string GetString13() => null;
        public static string GetString14() => null;
        public static string GetString15() => null;
        public static string GetString16() => null;
        public static string GetString17() => null;
        public static string GetString18() => null;
        public static string GetString19() => null;
        public static string GetString20() => null;
        public static string GetString21() => null;
        public static string GetString22() => null;
        public static string GetString23() => null;
        public static string GetString24() => null;
        public static string GetString25() => null;
        public static string GetString26() => null;
        public static string GetString27() => null;
        public static string GetString28() => null;
        public static string GetString29() => null;
        public static string GetString30() => null;
        public static string GetString31() => null;
        public static string GetString32() => null;
        public static string GetString33() => null;
        public static string GetString34() => null;
        public static string GetString35() => null;
        public static string GetString36() => null;
        public static string GetString37() => null;
        public static string GetString38() => null;
        public static string GetString39() => null;
        public static string GetString40() => null;
        public static string GetString41() => null;
        public static string GetString42() => null;
        public static string GetString43() => null;
    }
}
