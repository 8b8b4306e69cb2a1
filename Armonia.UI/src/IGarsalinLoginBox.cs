namespace Armonia.UI
{
    /// <summary>
    /// The Garsalin account login box, created through CreateGarsalinLoginBox and shown by
    /// IArmoniaWindowManager.ShowGarsalinLoginBox.
    /// </summary>
    public interface IGarsalinLoginBox
    {
    }
}
