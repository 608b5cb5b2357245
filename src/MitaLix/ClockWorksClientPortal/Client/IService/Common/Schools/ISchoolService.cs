/*
 * Fetches the list of schools, such as for the account form's school choice.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common.Schools;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools
{
    public interface ISchoolService
    {
        Task<List<SchoolModel>> GetSchoolsAsync();
    }
}
