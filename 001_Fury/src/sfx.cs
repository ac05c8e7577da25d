using UnityEngine;

/// <summary>
/// Music and sound effects, kept across scenes. Clips whose name holds "bgm" are music, the rest
/// sounds; each starts at the volume that the IsMusic/IsSound preferences give. No audio is
/// played: a played clip is logged with the volume it would have.
/// </summary>
public class sfx : MonoBehaviour
{
    public static sfx instance;

    float musicVolume, soundVolume;

    public static sfx getInstance()
    {
        if (instance == null) {
            GameObject go = new GameObject("sfx");
            DontDestroyOnLoad(go);
            go.AddComponent<sfx>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        musicVolume = PlayerPrefs.GetString("IsMusic", "null") == "no" ? 0f : 1f;
        soundVolume = PlayerPrefs.GetString("IsSound", "null") == "no" ? 0f : 1f;
    }

    public void play(string clipName)
    {
        Debug.Log("sfx: " + clipName + " at volume " + (clipName.Contains("bgm") ? musicVolume : soundVolume));
    }

    public void onMusic(float volume)
    {
        musicVolume = volume;
    }

    public void onSound(float volume)
    {
        soundVolume = volume;
    }
}
