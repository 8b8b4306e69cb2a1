/*
 * Shared fields of a saved view: id, name, passcode, hidden flag, and a stored code that is marked
 * to be left out of hashing. IsEqual compares every field except StoredCode and treats null as
 * unequal.
 */
using DalroVio.Interfaces;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics
{
    public abstract class BaseViewJson : IValuesEquatable<BaseViewJson>
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public bool Hidden { get; set; }
        [IgnoreInHash] public string StoredCode { get; set; }

        public virtual bool IsEqual(BaseViewJson other)
        {
            return
                other != null &&
                Id == other.Id &&
                Name == other.Name &&
                Code == other.Code &&
                Hidden == other.Hidden;
        }
    }
}
