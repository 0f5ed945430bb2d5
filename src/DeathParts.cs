/*
 * Debris piece that gets one random push at start and is destroyed when its lifetime runs down.
 */
using UnityEngine;

public class DeathParts : MonoBehaviour {

    float lifeTime = 10;
    int forceMax = 200;
    int forceMin = 100;
	
	
	void Start () 
    {
        int force = Random.Range(forceMin, forceMax);
        GetComponent<Rigidbody>().AddForce(force, force, force);
	}
	
	// Update is called once per frame
	void Update () 
    {
        lifeTime -= 1 * Time.deltaTime;

        // Counting down from 10, it is removed after about nine seconds.
        if (lifeTime<1)
        {
            Destroy(this.gameObject);
        }
	
	}
}
