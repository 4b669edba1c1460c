/*
 * Outcomes of an attempt to give a second approval.
 */
namespace NetTools.Model.Pump
{
    public enum SecondApprovalResult
    {
        Success,
        AlreadyHasSecondApproval,
        OriginalApprovalUserCannotApproveAgain,
        CredentialsFailed
    }
}
