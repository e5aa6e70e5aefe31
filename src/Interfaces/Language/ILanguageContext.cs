/*
 * Translates text by integer or string id, and checks whether an integer id exists.
 */
namespace Interfaces.Language
{
    public interface ILanguageContext
    {
        string Translate(int uid);
        string Translate(string uid);
        bool HasUid(int uid);
    }
}
