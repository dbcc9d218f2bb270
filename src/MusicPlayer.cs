using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

[System.Serializable]

public class Track {
    public string URL;
    public AudioClip audio; // public so it can be set in the editor

    public void VisitPage()
    {
        Application.OpenURL("https://whitebataudio.com/" + URL + "/");
    }

    public string audioLength()
    {
        // The length is cut to whole seconds. For example, 125.7 s shows as "02:05".
        int min = (int)audio.length / 60;
        int sec = (int)audio.length % 60;
        return min.ToString("D2") + ":" + sec.ToString("D2");
    }

}

public class MusicPlayer : MonoBehaviour {
    public AudioSource AS;
    public int nowPlaying;
    public Track[] availableMusic;
    public Track[] allMusic;
    public TMP_Text musicTitle;
    public Image progressImg;

    public bool doNotPlayMusic;

    public AudioClip defaultSong;

    void Start()    // called when script is activated
    {
        if (doNotPlayMusic)
        {
            AS.clip = defaultSong;
            AS.Play();
        }
        else
        {
            // Every track in allMusic is used. The start index is random over the whole array.
            availableMusic = allMusic;
            nowPlaying = Random.Range(0, availableMusic.Length);
            Play(nowPlaying);
        }
        
    }


    private void Update()
    {
        // Reads the clip that plays, so defaultSong mode never indexes availableMusic. A finished
        // source stops and reads time 0 again, so the end is also seen as not playing.
        progressImg.fillAmount = AS.time / AS.clip.length;
        if (AS.time >= AS.clip.length || !AS.isPlaying)
        {
            if (doNotPlayMusic)
            {
                AS.clip = defaultSong;
                AS.Play();
            }
            else
            {
                Shuffle();
            }

        }
    }

    public void Play(int index)
    {
        print("Now playing: " + availableMusic[index].audio.name);
        musicTitle.text = availableMusic[index].audio.name;
        AS.clip = availableMusic[index].audio; // .clip means audio source's audio clip
        AS.Play(); // plays the Audio Source

    }

    public void Shuffle()
    {
        if (doNotPlayMusic)
        {
            AS.clip = defaultSong;
            AS.Play();
        }
        else
        {
            AS.Stop();
            // The shuffle can pick the same track again.
            nowPlaying = Random.Range(0, availableMusic.Length);
            Play(nowPlaying);
        }
        
    }

    public void visitSite()
    {
        if (doNotPlayMusic)
        {
            Application.OpenURL("https://whitebataudio.com/the-void-is-calling/");
        }
        else
        {
            availableMusic[nowPlaying].VisitPage();
        }
        
    }
}
