namespace DalroVio.Network
{
    /// <summary>
    /// State of a network or serial interface: Free or Used by a link manager of the communication
    /// manager; Online or Offline as a discovery interface sees it.
    /// </summary>
    public enum NICState
    {
        Free = 0,
        Used = 1,
        Online = 2,
        Offline = 3
    }
}
