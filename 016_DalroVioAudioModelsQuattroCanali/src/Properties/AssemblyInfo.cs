using System.Runtime.CompilerServices;

// The tests start the internal firmware update handler as the model does.
[assembly: InternalsVisibleTo("Armonia.Tests")]
