/*
 * Exposes parsing information as a sequence that callers can enumerate.
 */
using System.Collections.Generic;

namespace Authentic.Utile.IO
{
    public interface IParsingReport
    {
        IEnumerable<ParsingInfo> ParsingInfos { get; }
    }
}
