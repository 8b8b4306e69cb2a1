using System.Runtime.CompilerServices;

// IHaveValidity.IsInvalid has an internal setter: the equalizer Flags component of
// DalroVio.Audio.Common implements it.
[assembly: InternalsVisibleTo("DalroVio.Audio.Common")]
