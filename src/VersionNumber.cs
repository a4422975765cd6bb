using UnityEngine;

/// <summary>
/// Build version asset, loaded from Resources/BuildVersionNumber and shown as Release.Version.Build (Region).
/// </summary>
public class VersionNumber : ScriptableObject
{
    public int Release;
    public int Version;
    public int Build;
    public string Region = string.Empty;
}
