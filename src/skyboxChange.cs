using UnityEngine;

public class skyboxChange : MonoBehaviour
{
	public Material Sci_Fi, Day;
	// Use this for initialization

	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void day()
	{
		// Assigns the inspector material as the scene-wide skybox.
		RenderSettings.skybox = Day;
	}

	public void SciFi()
	{
		RenderSettings.skybox = Sci_Fi;
	}
}
