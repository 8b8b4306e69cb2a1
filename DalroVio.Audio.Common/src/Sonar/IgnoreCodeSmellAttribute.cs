using System;

namespace Sonar
{
    /// <summary>
    /// Marks a member whose code-analysis finding (rule number) is accepted as it is. It carries the rule and whether the
    /// finding is still reported; nothing in the program reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class IgnoreCodeSmellAttribute : Attribute
    {
        public int Rule { get; }

        public bool Report { get; }

        public IgnoreCodeSmellAttribute(int rule, bool report)
        {
            Rule = rule;
            Report = report;
        }
    }
}
