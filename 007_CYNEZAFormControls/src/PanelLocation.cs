namespace CYNEZA.FormControls
{
    /// <summary>
    /// Where a ViewPanel stands; ViewPanel only keeps the value.
    /// </summary>
    public enum PanelLocation
    {
    }
}
