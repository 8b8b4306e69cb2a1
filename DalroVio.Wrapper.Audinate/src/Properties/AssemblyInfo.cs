using System.Runtime.CompilerServices;

// The tests play the native bridge's part: they call the discovery callbacks with native data.
[assembly: InternalsVisibleTo("Armonia.Tests")]
