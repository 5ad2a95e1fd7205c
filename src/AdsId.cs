using System;

/// <summary>
/// Unity Ads game ids for each platform.
/// </summary>
[Serializable]
public class AdsId
{
    public string androidId;
    public string iosId;
}
