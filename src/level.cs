using UnityEngine;

/// <summary>
/// Holds the mission's kill count, raised by each enemy that is destroyed.
/// </summary>
public class level : MonoBehaviour
{
	public static int enemycount;
}
