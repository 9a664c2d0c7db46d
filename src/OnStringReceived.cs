namespace tcfpkgui
{
    /// <summary>
    /// Receives one line of text, such as a line for the window's log.
    /// </summary>
    public delegate void OnStringReceived(string s);
}
