/*
 * Finds the scene object named "Main Camera" on start and stores its Camera in Cam.
 */
using UnityEngine;

public class Lockon : MonoBehaviour
{
    public Camera Cam;
    public Texture2D LockOnnn;
    void Start()
    {
        Cam = GameObject.Find("Main Camera").GetComponent<Camera>();
    }
}
