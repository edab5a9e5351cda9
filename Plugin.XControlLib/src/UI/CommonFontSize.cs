namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// Font sizes shared by the app's dialogs.
    /// </summary>
    public enum CommonFontSize
    {
        FONT_SIZE_13 = 13,
    }
}
