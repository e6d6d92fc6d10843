/*
 * Counts down a 15-second call, drawing the remaining fraction on the ring image and playing a
 * random clip for the caller three times. The phone is destroyed when time runs out or when the
 * player touches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Phone : MonoBehaviour
{
    public Image ring;
    public Image portrait;
    [HideInInspector]
    public string audioName;

    float phoneTime = 15.0f;
    float currentPhoneTime = 15.0f;

    private void FixedUpdate()
    {
        if (currentPhoneTime > 0)
        {
            // Example: starting at 15.0, the first step gives about 14.98, which truncates to 14,
            // so the first clip starts almost at once.
            int lastSecond = (int)currentPhoneTime;
            currentPhoneTime -= Time.deltaTime;
            ring.fillAmount = currentPhoneTime / phoneTime;

            // Playback is requested once, on the step where the truncated time reaches 14, 10 or 5.
            if ((int)currentPhoneTime != lastSecond && ((int)currentPhoneTime == 14 || (int)currentPhoneTime == 10 || (int)currentPhoneTime == 5))
            {
                MonoSingleton<AudioController>.Instance.AudioPlay(audioName, audioName + Random.Range(0, 4));
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (LayerMask.LayerToName(other.gameObject.layer).Equals("PlayerCollider"))
        {
            Destroy(gameObject);
        }
    }
}
