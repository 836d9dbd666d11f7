/*
 * Command-line switch kinds, from Simple at zero to PostChar at four.
 */
namespace SevenZip.CommandLineParser
{
    public enum SwitchType
    {
        Simple,
        PostMinus,
        LimitedPostString,
        UnLimitedPostString,
        PostChar
    }
}
