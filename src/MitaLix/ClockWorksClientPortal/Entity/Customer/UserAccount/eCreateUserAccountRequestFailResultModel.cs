/*
 * The reasons an account request can fail; None is the default value, zero.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    public enum eCreateUserAccountRequestFailResultModel
    {
        None,
        ApiCallToGetUserByEmailReturnedException,
        UserAccountAlreadyExists,
        EmailSuffixNotRecognized
    }
}
