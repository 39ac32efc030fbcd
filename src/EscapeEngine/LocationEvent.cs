namespace EscapeEngine
{
    /// <summary>
    /// When a LocationOperation runs. On entering, EnterLocationFirstTime or
    /// EnterLocationNotFirstTime runs before EnterLocation; LeaveLocation runs while the location
    /// is still shown.
    /// </summary>
    public enum LocationEvent
    {
        EnterLocation,
        EnterLocationFirstTime,
        EnterLocationNotFirstTime,
        LeaveLocation
    }
}
