/*
 * Carries the device logs as a DataSet, which is null until assigned.
 */
using DalroVio.Audio.Common.Flexa.Commands;
using System.Data;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetLogsOperation : BaseOperation
    {
        public GetLogsOperation()
        {
        }

        public DataSet Data { get; set; }
    }
}
