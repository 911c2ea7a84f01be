using System.Collections.Generic;

namespace iutility
{
    /// <summary>
    /// Text heights by their display text, as GetTexHeightList reads them.
    /// </summary>
    public class DataMap : Dictionary<string, string>
    {
    }
}
