namespace MitaLix.ClockWorksClientPortal.Client.IService.Staff.UserAccount
{
    /// <summary>
    /// Customer accounts, for staff. Program registers it; no page calls it yet.
    /// </summary>
    public interface ICustomerAccountService
    {
    }
}
