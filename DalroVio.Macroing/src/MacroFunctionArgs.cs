/*
 * Wraps one parameter object that is fixed at construction, and Empty is a shared instance with no
 * parameter.
 */
namespace DalroVio.Macroing
{
    public class MacroFunctionArgs
    {
        public static readonly MacroFunctionArgs Empty = new();

        private readonly object m_Parameter;

        /// <summary>
        /// Parameter stays null here despite its non-nullable type.
        /// </summary>
        public MacroFunctionArgs() : this(null!)
        {
        }

        public MacroFunctionArgs(object parameter)
        {
            m_Parameter = parameter;
        }

        public object Parameter => m_Parameter;
    }
}
