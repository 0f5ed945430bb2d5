using UnityEngine;

/// <summary>
/// Pickup spawner. The static counts tell whether a pickup of each kind is out; the player robots
/// lower a count when they take one, and the maker then removes the taken pickup and spawns
/// another of that kind at a random spot within range of itself.
/// </summary>
public class PowerUpMaker : MonoBehaviour
{
	public static int healthQue;
	public static int ammoQue;
	public static int jetPackQue;
	public GameObject healthPowerUp;
	public GameObject ammoPowerUp;
	public GameObject misslePowerUp;
	public int range = 20;
	GameObject[] spawned = new GameObject[3];

	void Start()
	{
		// The counts are static, so a reloaded scene starts from none out.
		healthQue = 0;
		ammoQue = 0;
		jetPackQue = 0;
	}

	void Update()
	{
		healthQue = Spawn(0, healthPowerUp, healthQue);
		ammoQue = Spawn(1, ammoPowerUp, ammoQue);
		jetPackQue = Spawn(2, misslePowerUp, jetPackQue);
	}

	int Spawn(int kind, GameObject pickup, int que)
	{
		if (que < 1)
		{
			Destroy(spawned[kind]);
			Vector3 spot = new Vector3(Random.Range(-range, range + 1), 0, Random.Range(-range, range + 1));
			spawned[kind] = Instantiate(pickup, transform.position + spot, Quaternion.identity);
			que++;
		}
		return que;
	}
}
