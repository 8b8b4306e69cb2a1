namespace DalroVio.Entities
{
  /// <summary>
  /// Unknown is last, so it is not the default value of the enum.
  /// </summary>
  public enum CommunicationAddressType
  {
    IpAddress,
    SerialPort,
    Unknown
  }
}
