using System;

/// <summary>
/// Ad unit ids for each platform; Admob reads the android pack.
/// </summary>
[Serializable]
public class AdsFlatform
{
    public AdsPack android;
    public AdsPack ios;
}

/// <summary>
/// A struct, so Admob's m_AdsId can be written into without being set first.
/// </summary>
[Serializable]
public struct AdsPack
{
    public string bannerId;
    public string interstitialId;
}
