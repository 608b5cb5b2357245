namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    /// <summary>
    /// An account request made with the form; the password is as the user typed it.
    /// </summary>
    public class CreateAccountRequestModel
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Department { get; set; }
        public int SchoolId { get; set; }
        public string JobTitle { get; set; }
        public string RedirectUri { get; set; }
        public string Password { get; set; }
        public bool SignUpForNewsletter { get; set; }
        public bool IAgreeToTermsAndPrivacy { get; set; }
    }
}
