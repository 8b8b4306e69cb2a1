/*
 * Operation that carries name-keyed, dynamically typed values and two flags. Its dictionary starts
 * empty and cannot be replaced, only filled.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Operations
{
    public class GetValueOperation : Operation
    {
        public Dictionary<string, dynamic> Values { get; }
        public bool ActionRead;
        public bool ActionResult;

        public GetValueOperation()
        {
            Values = new Dictionary<string, dynamic>();
        }
    }
}
