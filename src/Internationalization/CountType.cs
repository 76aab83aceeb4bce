/*
 * Grammatical count selector; Plural is 0, so it is the default value.
 */
namespace Dradavex.Internationalization
{
    public enum CountType
    {
        Plural,
        Singular,
    }
}
