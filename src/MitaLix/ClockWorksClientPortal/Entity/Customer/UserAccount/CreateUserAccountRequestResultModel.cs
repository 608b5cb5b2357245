using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    /// <summary>
    /// The answer to an account request: the request's id, or why it failed.
    /// </summary>
    public class CreateUserAccountRequestResultModel
    {
        public bool IsSuccess { get; set; }
        public Guid UserIdOrUserAccountRequestId { get; set; }
        public eCreateUserAccountRequestFailResultModel FailResult { get; set; }
    }
}
