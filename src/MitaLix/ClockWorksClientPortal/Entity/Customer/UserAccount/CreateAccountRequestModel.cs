namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    /// <summary>
    /// An account request made with the form: the password is as the user typed it, and the
    /// back end keeps only its hash.
    /// </summary>
    public class CreateAccountRequestModel : CreateAccountRequestFromUrlModel
    {
        public string Password { get; set; }
    }
}
