/*
 * Plays background music and short sound effects, using clips set in the inspector and looked up
 * by clip name. Start fills two name-to-clip tables. It also takes this object's AudioSource for
 * music and one AudioSource from each child for effects. Until Start has run, the tables are
 * empty, so every public call returns without playing. An effect goes to the first child source
 * that is not playing; when all are busy, a copy of the first child is made and stays in the pool.
 * Both play paths check a GameSettingManager flag before playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{

    public AudioClip[] beijingyinyue;
    public AudioClip[] yinxiao;
    /// <summary>
    /// Music and effects are kept in separate tables keyed by clip name, so the same name can exist
    /// in both.
    /// </summary>
    Dictionary<string, AudioClip> _musicDic = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> _soundEffectDic = new Dictionary<string, AudioClip>();

    /// <summary>
    /// The effect pool: one AudioSource per child at Start, and it only grows when every source is
    /// busy.
    /// </summary>
    List<AudioSource> _gameSoundEffectList = new List<AudioSource>();
    AudioSource _gameMusicADS;

    GameObject _tempSoundEffectOb;

    Transform _tra;

    /// <summary>
    /// Set by Awake, so Instanse returns null until an AudioManager has woken, and returns the most
    /// recent one if there are several.
    /// </summary>
    private static AudioManager single;
    private AudioManager() { }

    public static AudioManager Instanse()
    {
        return single;
    }

    // Use this for initialization
    void Awake()
    {
        single = this;
    }

    // Use this for initialization
    void Start()
    {
        //背景音乐
        for (int i = 0; i < beijingyinyue.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so two music clips with the same name make
            // Start fail here.
            _musicDic.Add(beijingyinyue[i].name, beijingyinyue[i]);
        }
        //游戏音效
        for (int i = 0; i < yinxiao.Length; i++)
        {
            _soundEffectDic.Add(yinxiao[i].name,yinxiao[i]);
        }

        _gameMusicADS = this.gameObject.GetComponent<AudioSource>();
        _tra = this.transform;
        // Child 0 is the template copied when the pool runs out; without any child, GetChild(0)
        // throws.
        _tempSoundEffectOb = _tra.GetChild(0).gameObject;
        // Child 0 is also a normal pool member, so with three children there are three sources
        // before any copies are made.
        for (int i = 0; i < _tra.childCount; i++)
        {
            _gameSoundEffectList.Add(_tra.GetChild(i).GetComponent<AudioSource>());
        }
    }
    /// <summary>
    /// 设置游戏背景音效
    /// </summary>
    /// <param name="name"></param>
    public void SetGameMusic(string name)
    {
        if (!_musicDic.ContainsKey(name))
        {
            return;
        }
        if (_gameMusicADS.isPlaying)
        {
            _gameMusicADS.Stop();
        }
        _gameMusicADS.clip = _musicDic[name];
        // The clip is always set, but it only plays when IsMusicMute equals 1; otherwise it waits
        // for PlayGameMusic.
        if (GameSettingManager.Instanse().IsMusicMute == 1)
        {
            _gameMusicADS.Play();
        }
    }
    /// <summary>
    /// 停止游戏背景音效
    /// </summary>
    public void StopGameMusic()
    {
        if (_gameMusicADS != null)
        {
            _gameMusicADS.Stop();
        }
    }
    /// <summary>
    /// 播放游戏背景音效
    /// </summary>
    public void PlayGameMusic()
    {
        if (_gameMusicADS != null)
        {
            _gameMusicADS.Play();
        }
    }
    /// <summary>
    /// 设置游戏音效
    /// </summary>
    /// <param name="name"></param>
    public void SetGameSoundEffect(string name)
    {
        // An IsSoundMute value of 0 drops the effect before the name lookup.
        if (GameSettingManager.Instanse().IsSoundMute == 0)
        {
            return;
        }
        if (!_soundEffectDic.ContainsKey(name))
        {
            return;
        }
        bool isPlay = false;
        // The first idle source wins. For example, with sources 0 and 1 playing and 2 idle, source
        // 2 gets the clip.
        for (int i = 0; i < _gameSoundEffectList.Count; i++)
        {
            if (!_gameSoundEffectList[i].isPlaying)//如果该音效组件没有播放
            {
                _gameSoundEffectList[i].clip = _soundEffectDic[name];
                _gameSoundEffectList[i].Play();
                isPlay = true;
                break;
            }
        }
        if (!isPlay)//如果正在使用的音效组件数达到可播放上线，暂时实例化一个
        {
            // The new copy is parented under this object and added to the list, so later calls can
            // reuse it once it goes idle.
            AudioSource _tempSourceOb = Instantiate(_tempSoundEffectOb).GetComponent<AudioSource>();
            _tempSourceOb.Stop();
            _tempSourceOb.clip = _soundEffectDic[name];
            _tempSourceOb.Play();
            _tempSourceOb.transform.SetParent(_tra);
            _gameSoundEffectList.Add(_tempSourceOb);
        }
    }
}
