/*
 * A ModelData subtype that adds no members of its own.
 */
using Caliburn.Micro;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class MezzoModelData : ModelData
    {
    }
}
