namespace FileManager.Core.Enums
{
    /// <summary>
    /// The standard public folders of the primary storage, listed on Home in this order.
    /// </summary>
    public enum PublicFolder
    {
        Alarms,
        Documents,
        Download,
        Movies,
        Music,
        Pictures,
        Ringtones
    }
}
