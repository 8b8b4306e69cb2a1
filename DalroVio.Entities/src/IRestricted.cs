namespace DalroVio.Entities
{
    public interface IRestricted
    {
        /// <summary>
        /// controls if the commands are Sent/Received
        /// if this flag is true the command will not be send or received
        /// default value is false
        /// </summary>
        bool Restricted { get; set; }

        /// <summary>
        /// Check if the command are allowed to send by default
        /// as for PDX the command are not allowed default
        /// as for other protocol is true by default
        /// </summary>
        bool AllowsDefaultCommandSend { get; set; }

        /// <summary>
        /// this flag controls if the status of the restricted device will be setted by default
        /// </summary>
        bool AllowsVirtualStatusSet { get; set; }

        /// <summary>
        /// id that identifies the restricted component, it's the getter command type name.
        /// </summary>
        string RestrictId { get; }
    }
}
