namespace ObdeNix.Common.Base
{
    /// <summary>
    /// The number is what the programs' -lang argument takes.
    /// </summary>
    public enum LANGUAGE_ENUM
    {
        Vietnam = 0,
        English = 1,
        Japan = 2
    }
}
