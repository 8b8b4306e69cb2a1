namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// A plain entry shown in a list beside the list's real items, such as the "clear assignment"
    /// entry of the touch panel mismatch dialog; it shows its value's text.
    /// </summary>
    public class Lookup<T>
    {
        public T Value { get; }

        public Lookup(T value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value?.ToString() ?? string.Empty;
        }
    }
}
