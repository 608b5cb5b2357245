namespace MitaLix.ClockWorksClientPortal.Client.IService.Admin.Notifications
{
    /// <summary>
    /// Notification templates for staff. Program registers it; no page calls it yet.
    /// </summary>
    public interface INotificationTemplateService
    {
    }
}
