// Part of the stand-in for the portal's back-end API: its settings, read from the "Portal"
// section of appsettings.json.
public class PortalSettings
{
    public string TokenKey { get; set; }
    public string VerificationKey { get; set; }
    public string DiscourseSecret { get; set; }
    public string Outbox { get; set; }
    public string StaffNoticeEmail { get; set; }
    public StaffUserSettings StaffUser { get; set; }
    public List<SchoolSettings> Schools { get; set; } = new();

    public class StaffUserSettings
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
    }

    public class SchoolSettings
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<string> EmailSuffixes { get; set; } = new();
    }
}
