/*
 * Scrolls a water material's normal map by writing a time-driven offset into its _WaveOffset
 * vector every frame, in the editor as well.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    // This script animates the movement of a water surface by
    // scrolling the normal map.
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        private void Update()
        {
            var renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }

            var mat = renderer.sharedMaterial;
            if (!mat)
            {
                return;
            }

            var v = mat.GetVector("WaveSpeed");
            var waveScale = mat.GetFloat("_WaveScale");


            var t = Time.time / 20.0f;
            var offsetVector = (v * (t * waveScale));
            // Each component wraps into [0,1), so a speed of 5 with scale 1 at 40 seconds gives
            // t=2 and 10, which wraps to 0.
            var offset = new Vector4(Mathf.Repeat(offsetVector.x, 1.0f), Mathf.Repeat(offsetVector.y, 1.0f),
                Mathf.Repeat(offsetVector.z, 1.0f), Mathf.Repeat(offsetVector.w, 1.0f));
            mat.SetVector("_WaveOffset", offset);
        }
    }
}
