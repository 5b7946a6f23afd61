namespace Hope.Common.Protocol
{
    /// <summary>
    /// A notice as the portal's config API returns it.
    /// </summary>
    public class AnnouncementObject
    {
        public string title;
        public string content;
    }
}
