/*
 * Holds a command's outcome (ok, timeout or error) together with a typed value and a text
 * description.
 */
namespace Garvifen.Common.BusinessObjects
{
    public enum OperationResult
    {
        Ok,
        Timeout,
        Error
    }

    public class CommandResult<T>
    {
        public OperationResult Result { get; set; }
        public T Value { get; set; }
        public string Description { get; set; }
    }
}
