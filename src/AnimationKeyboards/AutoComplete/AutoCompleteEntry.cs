/*
 * An immutable suggestion: the keyboard matches and shows Text, and writes Value to the input when
 * the suggestion is picked.
 */
namespace Dispatcher.AnimationKeyboards.AutoComplete
{
    public class AutoCompleteEntry
    {
        public AutoCompleteEntry(int id, string text, string value)
        {
            Id = id;
            Text = text;
            Value = value;
        }

        public int Id { get; }
        public string Text { get; }
        public string Value { get; }
    }
}
