/*
 * A school's id and name; the account form treats Id 0 as no school chosen.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Common.Schools
{
    public class SchoolModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
