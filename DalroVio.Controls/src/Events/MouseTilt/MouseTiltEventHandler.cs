namespace DalroVio.Controls.Events.MouseTilt
{
    /// <summary>
    /// Handles <see cref="MouseTiltHelper.MouseTiltEvent"/>.
    /// </summary>
    public delegate void MouseTiltEventHandler(object sender, MouseTiltEventArgs e);
}
