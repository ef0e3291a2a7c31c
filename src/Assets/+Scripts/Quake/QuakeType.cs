/// <summary>
/// Camera quake patterns; PlayerState_Skill_007 passes SINE to CameraController.Quake.
/// </summary>
public enum QuakeType : int
{
    RANDOM  = 0,
    SINE    = 1,
}
