namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    /// <summary>
    /// Modello per inviare al client i valori standard che possono avere un mismatch.
    /// </summary>
    public class MismatchValue<T>
    {
        public T Value { get; set; }

        public bool Mismatch { get; set; }
    }

    /// <summary>
    /// CanIncrease and CanDecrease tell the client whether stepping the value is still allowed.
    /// </summary>
    public class OverflowValue<T> : MismatchValue<T>
    {
        public bool CanIncrease { get; set; }
        public bool CanDecrease { get; set; }
    }
}
