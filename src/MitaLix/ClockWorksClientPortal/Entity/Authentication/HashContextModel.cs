namespace MitaLix.ClockWorksClientPortal.Entity.Authentication
{
    /// <summary>
    /// The parts of a verification link: the hash, the id it was made for and the time it was made.
    /// </summary>
    public class HashContextModel
    {
        public string Hash { get; set; }
        public string HashId { get; set; }
        public string HashDateStr { get; set; }
    }
}
