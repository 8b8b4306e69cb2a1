using System.Runtime.CompilerServices;

// The tests call the emulated entry points the native shim calls.
[assembly: InternalsVisibleTo("Armonia.Tests")]
