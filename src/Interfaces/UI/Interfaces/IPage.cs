/*
 * Contracts for a page's countdown flag and for named text fields, with a marker subtype for phone
 * fields.
 */
namespace Interfaces.UI.Interfaces
{
    public interface IPage
    {
        bool ShowTimer { get; set; }
    }

    public interface ITextInput
    {
        string Name { get; }
        string Text { get; set; }
    }

    public interface IPhoneInput : ITextInput
    {
    }
}
