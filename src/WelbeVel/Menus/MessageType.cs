namespace WelbeVel.Menus
{
    /// <summary>
    /// Which message window MenuManager.MessageBox opens; each MessageMenu declares the type it shows.
    /// </summary>
    public enum MessageType
    {
        Default,
        RateMe,
        YESNO
    }
}
