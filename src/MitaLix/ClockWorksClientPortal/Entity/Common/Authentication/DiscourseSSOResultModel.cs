namespace MitaLix.ClockWorksClientPortal.Entity.Common.Authentication
{
    /// <summary>
    /// The answer to a Discourse sign-on: where to send the user back to the forum.
    /// </summary>
    public class DiscourseSSOResultModel
    {
        public bool IsSuccess { get; set; }
        public string DiscourseSSOUrl { get; set; }
    }
}
