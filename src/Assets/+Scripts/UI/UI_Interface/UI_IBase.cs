/// <summary>
/// Interface whose single callback, OnResolutionAdjustment, receives a float X scale.
/// </summary>
public interface UI_IBase
{
    void OnResolutionAdjustment(float iScaleX);
}
