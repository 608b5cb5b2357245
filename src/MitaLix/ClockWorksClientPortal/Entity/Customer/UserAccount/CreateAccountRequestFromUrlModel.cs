namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    /// <summary>
    /// An account request made from an invitation link; the password is already hashed.
    /// </summary>
    public class CreateAccountRequestFromUrlModel
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Department { get; set; }
        public int SchoolId { get; set; }
        public string JobTitle { get; set; }
        public string RedirectUri { get; set; }
        public string HashedPassword { get; set; }
        public bool SignUpForNewsletter { get; set; }
        public bool IAgreeToTermsAndPrivacy { get; set; }
    }
}
