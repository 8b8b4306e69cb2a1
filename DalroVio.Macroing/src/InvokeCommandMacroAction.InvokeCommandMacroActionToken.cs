/*
 * Declares callbacks that build a Command from MacroActionArgs and judge success from a Command
 * and Operation.
 */
using Entities = DalroVio.Entities;

namespace DalroVio.Macroing
{
    public delegate Entities.Command CreateCommandCallback(MacroActionArgs actionArgs);

    public delegate bool InvokeCommandMacroActionHasSuccededCallback(Entities.Command command, Entities.Operation operation);
}
