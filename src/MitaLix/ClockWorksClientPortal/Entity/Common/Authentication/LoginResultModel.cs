namespace MitaLix.ClockWorksClientPortal.Entity.Common.Authentication
{
    /// <summary>
    /// The answer to a sign-in: the token, or the reason it was refused.
    /// </summary>
    public class LoginResultModel
    {
        public bool IsSuccess { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
    }
}
