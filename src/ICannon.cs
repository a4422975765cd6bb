/// <summary>
/// A cannon mounted on a Spinner.
/// </summary>
public interface ICannon
{
    bool IsDestroyed { get; }
}
