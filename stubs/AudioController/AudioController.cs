// Stand-in for AudioController (ClockStone Audio Toolkit, not available here): playing a sound writes its name to the log.
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioObject Play(string audioID)
    {
        Host.Log?.Invoke("Audio: " + audioID);
        return null;
    }
}
