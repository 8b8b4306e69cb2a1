namespace DalroVio.Wrapper.Audinate.Enums 
{
    /// <summary>
    /// Ok=0, Warning=1, Error=2; numeric order follows severity.
    /// </summary>
    public enum StatusSeverity
    {
        Ok,
        Warning,
        Error,

        /// <summary>
        /// Name the callers give to <see cref="Ok"/> (a status with no severity attribute); declared
        /// last so <see cref="Ok"/> keeps its name in text.
        /// </summary>
        Normal = Ok,

        // The name Armonia.Workspace's input Dante wrapper (InputDanteSourceWrapper) gives to Ok: no tapping error.
        NoError = Ok
    }
}
