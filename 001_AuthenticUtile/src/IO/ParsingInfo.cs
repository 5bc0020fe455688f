namespace Authentic.Utile.IO
{
    /// <summary>
    /// One detail gathered while parsing, as listed by <see cref="IParsingReport.ParsingInfos"/>.
    /// </summary>
    public class ParsingInfo
    {
    }
}
