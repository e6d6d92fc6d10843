/*
 * Shows a VideoPlayer's frames on a UI RawImage. Once the video pauses, it swaps to the advice
 * object and loads the lobby scene after three seconds.
 */
using System.Collections;
using UnityEngine;

public class PlayVideoOnUGUI : MonoBehaviour
{
    public UnityEngine.Video.VideoPlayer videoPlayer;
    public UnityEngine.UI.RawImage rawImage;

    public GameObject advice;
    void FixedUpdate()
    {
        // Once paused, one coroutine waits for the scene load and the steps stop here.
        if (videoPlayer.isPaused)
        {
            StartCoroutine(WaitLoadScene());
            enabled = false;
            return;
        }
        rawImage.texture = videoPlayer.texture;
    }
    private IEnumerator WaitLoadScene()
    {
        rawImage.gameObject.SetActive(false);
        advice.SetActive(true);
        yield return new WaitForSeconds(3f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("LabbyScene");
    }
}
