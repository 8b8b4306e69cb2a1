using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Armonia.Tests")]
