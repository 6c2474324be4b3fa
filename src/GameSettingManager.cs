/*
 * Holds the music and sound on/off settings as a lazily created singleton, loads them from
 * PlayerPrefs and mirrors them onto on/off GameObjects under a Setting child. InitSetting must run
 * before either Change method, because the refresh those methods end with uses the GameObjects
 * that InitSetting finds.
 */
using UnityEngine;

public class GameSettingManager
{
    private Transform _tra;
    public static GameSettingManager Instanse()
    {
        if(single == null)
        {
            single = new GameSettingManager();
        }

        return single;
    }
    public void InitSetting(Transform GameTra)
    {
        _tra = GameTra.Find("Setting");
        musicOffGo = _tra.Find("Box/set1/off").gameObject;
        musicOnGo = _tra.Find("Box/set1/on").gameObject;
        soundOffGo = _tra.Find("Box/set2/off").gameObject;
        soundOnGo = _tra.Find("Box/set2/on").gameObject;

        // A stored value of 1 shows the on object, and for music it means playback; 0 shows the
        // off object. Both settings default to 1 when nothing is saved.
        isMusicMute_ = PlayerPrefs.GetInt("MusicMute", 1);
        isSoundMute_ = PlayerPrefs.GetInt("SoundMute", 1);
        UpdateAudioStatus();
    }
    private static GameSettingManager single;
    private void UpdateAudioStatus()
    {
        musicOffGo.SetActive(isMusicMute_ == 0);
        musicOnGo.SetActive(isMusicMute_ == 1);
        soundOffGo.SetActive(isSoundMute_ == 0);
        soundOnGo.SetActive(isSoundMute_ == 1);
    }
    private GameObject musicOffGo;
    private GameObject musicOnGo;
    private GameObject soundOffGo;
    private GameObject soundOnGo;
    private int isSoundMute_;
    public int IsSoundMute
    {
        get
        {
            return isSoundMute_;
        }
    }
    public void ChangeSoundMute()
    {
        // Flips 0 to 1 and any other value to 0, saves the result at once, then refreshes the
        // icons.
        isSoundMute_ = (isSoundMute_ == 0) ? 1 : 0;
        PlayerPrefs.SetInt("SoundMute", isSoundMute_);
        UpdateAudioStatus();
    }
    private int isMusicMute_;
    public int IsMusicMute
    {
        get 
        {
            return isMusicMute_;
        }
    }
    public void ChangeMusicMute()
    {
        isMusicMute_ = (isMusicMute_ == 0) ? 1 : 0;
        PlayerPrefs.SetInt("MusicMute", isMusicMute_);
        UpdateAudioStatus();
        if (isMusicMute_ == 1)
        {
            AudioManager.Instanse().PlayGameMusic();
        }
        else
        {
            AudioManager.Instanse().StopGameMusic();
        }
    }
    GameSettingManager()
    {

    }
}
