/// <summary>
/// Whether a sound plays once or repeats; OneShot is zero, the default.
/// </summary>
public enum SoundPlayingMode
{
    OneShot, Looping
}
