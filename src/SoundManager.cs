/*
 * Plays clips from Resources/Sounds on child audio sources and switches between music sources,
 * starting track 0 in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    [SerializeField]
    private AudioSource[] musics;
    public static SoundManager instance;

    private void Awake () {
        instance = this;
        PlayMusic(0);
    }
    private void Update () {

    }
    public void PlaySound (int index, string soundName) {
     
        transform.GetChild(index).GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/" + soundName));
        
    }
    public void PlayMusic (int index) {
        // Both tracks are muted first so only the chosen index, 0 or 1, is heard.
        musics[0].mute = true;
        musics[1].mute = true;
        musics[index].mute = false;
        musics[index].Play();
        
    }

}
