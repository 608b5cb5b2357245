namespace MitaLix.ClockWorksClientPortal.Entity.Common.Adapters
{
    public static class CssAdapter
    {
        /// <summary>
        /// The CSS display rule that shows or hides an element.
        /// </summary>
        public static string GetIsVisibleDisplayStyle(bool isVisible)
        {
            return isVisible ? "display: block;" : "display: none;";
        }
    }
}
