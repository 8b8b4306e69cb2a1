using System.Runtime.CompilerServices;

// The tests drive the internal firmware update handler.
[assembly: InternalsVisibleTo("Armonia.Tests")]
