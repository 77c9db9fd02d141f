using System.Collections.Generic;

/// <summary>
/// Login notices: one image and one link per notice, each keyed by country.
/// </summary>
public class S2C_LoginNotice
{
    public bool isActive;
    [BsonDictionary]
    public Dictionary<int, string>[] img_url;
    [BsonDictionary]
    public Dictionary<int, string>[] link_url;
}
