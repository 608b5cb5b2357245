// Part of the stand-in for the portal's back-end API: no mail server is run, so each email is
// written as a text file to the outbox folder that the settings name.
public class Outbox
{
    private readonly PortalSettings _settings;

    public Outbox(PortalSettings settings)
    {
        _settings = settings;
    }

    public void Write(string to, string subject, string body)
    {
        Directory.CreateDirectory(_settings.Outbox);
        string fileName = $"{DateTime.UtcNow:yyyyMMddHHmmssfffffff}-{Guid.NewGuid():N}.txt";
        File.WriteAllText(Path.Combine(_settings.Outbox, fileName), $"To: {to}\nSubject: {subject}\n\n{body}\n");
    }
}
