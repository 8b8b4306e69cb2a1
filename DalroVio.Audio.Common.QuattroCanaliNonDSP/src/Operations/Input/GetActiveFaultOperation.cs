/*
 * Operation holding the active fault as an integer, set once in the constructor.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input
{
	public class GetActiveFaultOperation : Operation
    {
        public int Fault { get; }

		public GetActiveFaultOperation(int fault)
        {
            Fault = fault;
        }
	}
}
