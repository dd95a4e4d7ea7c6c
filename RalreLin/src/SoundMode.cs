/*
 * Enumerates sound output modes, with MONO fixed at 1 and STEREO following as 2.
 */
namespace RalreLin
{
    public enum SoundMode
    {
        MONO = 1,
        STEREO
    }
}
