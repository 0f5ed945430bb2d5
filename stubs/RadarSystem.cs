// Stand-in for the radar asset on the main camera (not its code): the game only switches it on
// and off, so it is a plain component.
using UnityEngine;

public class RadarSystem : MonoBehaviour
{
}
