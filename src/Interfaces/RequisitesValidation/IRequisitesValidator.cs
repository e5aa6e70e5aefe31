/*
 * A requisite check that reports whether it is running and can be aborted.
 */
namespace Interfaces.RequisitesValidation
{
    public interface IRequisitesValidator
    {
        bool ValidationInProgress { get; }
        void Abort();
    }
}
