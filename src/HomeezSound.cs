using UnityEngine;

public class HomeezSound : MonoBehaviour {

    private AudioSource audioSource;

    void Awake() {
        audioSource = this.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Play the bubbles sound.
    /// </summary>
    public void PlayHomeezSound() {
        this.audioSource.Play();
    }
}
