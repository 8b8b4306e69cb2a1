using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Sapi.Enums;
using DalroVio.SmaartProtocol.Messages;
using System;
using System.Collections.Generic;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    /// <summary>
    /// Lists the members of a render group together with the group type and member count.
    /// </summary>
    public class GroupGetNamesOperation : EchoOperation
    {
        /// <summary>
        /// Il tipo di gruppo di render Grp Transfer (XFER) o Grp Spec (SPEC)
        /// </summary>
        public SAPI_GROUP_TYPE GroupType { get; private set; }
        /// <summary>
        /// Il numero di membri colonne presenti all'interno del gruppo di render
        /// </summary>
        public int MembersNumber { get; private set; }
        /// <summary>
        /// La lista delle colonne all'interno del gruppo di render
        /// </summary>
        public List<string> Members { get; private set; }

        public GroupGetNamesOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            // Type, Num and Members must all be present; otherwise the reply is invalid and
            // Members stays null.
            if (!ParmetersDictionary.ContainsKey("Type")
                || !ParmetersDictionary.ContainsKey("Num")
                || !ParmetersDictionary.ContainsKey("Members"))
            {
                IsValid = false;
                return;
            }

            GroupType = (SAPI_GROUP_TYPE)ParmetersDictionary["Type"];
            // Num is declared as an enum type in the converter, so the unboxing cast to int works
            // only if the stored value is a boxed int.
            MembersNumber = (int)ParmetersDictionary["Num"];
            // The count is not compared with the list length, so MembersNumber and Members.Count
            // can differ.
            Members = (List<string>)ParmetersDictionary["Members"];
        }
    }
}
