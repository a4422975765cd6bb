/// <summary>
/// A dropped power-up; Animate starts its drop animation.
/// </summary>
public interface IPowerUpBehaviour
{
    void Animate();
}
