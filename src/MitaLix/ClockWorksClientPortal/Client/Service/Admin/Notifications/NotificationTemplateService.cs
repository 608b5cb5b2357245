/*
 * Implements INotificationTemplateService, whose interface declares no members, so this class is
 * empty.
 */
using MitaLix.ClockWorksClientPortal.Client.IService.Admin.Notifications;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Admin.Notifications
{
    public class NotificationTemplateService : INotificationTemplateService
    {
    }
}
