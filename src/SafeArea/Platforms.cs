namespace SafeArea
{
    /// <summary>
    /// Index into SafeAreaMain's safe area sets: percentile zones, then PC pixel zones.
    /// </summary>
    public enum Platforms
    {
        Percentile,
        PC
    }
}
