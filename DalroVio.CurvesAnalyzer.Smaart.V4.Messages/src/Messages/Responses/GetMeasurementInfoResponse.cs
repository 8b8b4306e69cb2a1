/*
 * Full measurement details from a get reply; it adds nothing to MeasurementInfos.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

internal class GetMeasurementInfoResponse
    : MeasurementInfos
{
    public GetMeasurementInfoResponse(
        string type,
        bool active,
        string measurementName
    ) : base(
        type,
        active,
        measurementName
    )
    {
    }
}
