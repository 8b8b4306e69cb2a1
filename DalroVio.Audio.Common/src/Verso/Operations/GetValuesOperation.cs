using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Operations
{
    /// <summary>
    /// Values a Verso reports (an answer to GetValuesCommand or a notification), each under its program key.
    /// </summary>
    public class GetValuesOperation : Operation
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
