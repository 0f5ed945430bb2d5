using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class waveonoff : MonoBehaviour
{

    public GameObject wave;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        print(col.gameObject.name);
        // Only a collider named exactly "PedestrianNode" shows the wave; it hides again 2.5
        // seconds later.
        if(col.gameObject.name == "PedestrianNode")
        {
            wave.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(wait());
        }

    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(2.5f);
        wave.SetActive(false);

    }

}
