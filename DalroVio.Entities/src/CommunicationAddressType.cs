namespace DalroVio.Entities
{
  /// <summary>
  /// Unknown comes after the first two, so it is not the default value of the enum.
  /// </summary>
  public enum CommunicationAddressType
  {
    IpAddress,
    SerialPort,
    Unknown,

    // Links other versions' models name (a USB HID link, a WIZnet serial-to-Ethernet bridge);
    // CommunicationAddress gives neither, as it knows only IP and serial addresses.
    Hid,
    WIZnet,

    // The names other versions give to IpAddress.
    IP = IpAddress,
    Ethernet = IpAddress
  }
}
