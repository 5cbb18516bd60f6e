/*
 * Declares translation of a string id into localized text.
 */
namespace ClrLib.Localization
{
    public interface ILocalizationWrapper
    {
        string Localize(string stringId);
    }
}
