using UnityEngine;

/// <summary>
/// Plays the scene's sound clips by number.
/// </summary>
public class SoundControl : MonoBehaviour {
    public static SoundControl ins;
    public AudioClip[] clips;
    void Awake() {
        ins = this;
    }
    public void PlayingSound(int index, Transform at) {
        AudioSource.PlayClipAtPoint(clips[index], at.position);
    }
}
