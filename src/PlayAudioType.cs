/// <summary>
/// Two values in order, Music then Efx, so Music is 0 and Efx is 1.
/// </summary>
public enum PlayAudioType
{
    Music,
    Efx
}
