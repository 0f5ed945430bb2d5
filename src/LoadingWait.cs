/*
 * Runs a timed loading screen: each frame advances a fill image and shows its percentage; when
 * full, it swaps to the menu, disables itself and swaps banners. On enable, a coroutine shows a
 * large banner, then an interstitial after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;

public class LoadingWait : MonoBehaviour
{
    private bool playing = false;
    public Image full;
    public Text percentage;
    public GameObject menu;
    public GameObject exit;
    int percent;
    void OnEnable()
    {
        StartCoroutine(Wait());
    }
    void Update()
    {
        // At 0.004 per frame, filling takes 250 frames.
        full.fillAmount += 0.004f;
        percent = (int)(full.fillAmount * 100);
        percentage.text = percent.ToString();
        // fillAmount clamps at 1, so exact equality is reached.
        if (full.fillAmount == 1)
        {
            percentage.text = 99 + " %";
            exit.SetActive(false);
            menu.SetActive(true);
            gameObject.SetActive(false);
            ADManager.HideBannerLarge_Left();
            ADManager.ShowBannerBottom_Left();
        }
    }
    public IEnumerator Wait()
    {
        ADManager.ShowBannerLarge_Left();
        // Deactivating this object stops the coroutine, so the interstitial is skipped if the bar
        // finishes first.
        yield return new WaitForSeconds(4);
        ADManager.ShowInterstitial();
    }
}
