/*
 * Attaches one fixed StatusSeverity to an enum field; AllowMultiple keeps its default of false, so
 * a field takes only one.
 */
namespace DalroVio.Wrapper.Audinate.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StatusSeverityAttribute : Attribute
    {
        public StatusSeverity Severity {get;}
        public StatusSeverityAttribute(StatusSeverity severity)
        {
            this.Severity = severity;
        }
    }
}
