/*
 * Positional record holding a tilt angle, compared by value.
 */
namespace DalroVio.Audio.Common.SpeakerMates
{
    public record AccelerometerData(double TiltAngle);
}
