// Stand-in for AudioObject (ClockStone Audio Toolkit, not available here): the type AudioController.Play returns.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
}
