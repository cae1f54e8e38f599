/*
 * Keeps one sound player reached through the static instance. Start fills soundDic from
 * audioClipArray by clip name, skipping nulls, and sets instance only after that. PlaySound plays
 * a named clip as a one-shot and logs names it does not know.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioControler : MonoBehaviour {
    public static AudioControler instance;
    AudioSource audioSource;
    public AudioClip[] audioClipArray;
    public Dictionary<string, AudioClip> soundDic = new Dictionary<string, AudioClip>(); //添加音符的字典
    // Use this for initialization
    void Start () {
        // 将音频添加到容器内
        foreach (var item in audioClipArray)
        {
            //判断该物体是否为空，不为空则将目标物体添加到容器内
            if (item != null)
            {
                // Two clips with the same name make Dictionary.Add throw here.
                soundDic.Add(item.name, item);
            }
        }
        audioSource = transform.GetComponent<AudioSource>();
        instance = this;
    }
    // 背景音乐的过度
    public void Pause()
    {
        audioSource.Pause();
    }
    public void Play()
    {
        audioSource.Play();
    }
    //根据需求 播放指定的声音
    public void PlaySound(string name)
    {
        //如果该声音文件存在 则播放
        if (soundDic.ContainsKey(name))
        {
            if (name == "打字机")
            {
                // The typewriter clip is also stored as the source's clip so that StopOneClip can
                // recognise and clear it.
                transform.GetComponent<AudioSource>().clip = soundDic[name];
            }
            transform.GetComponent<AudioSource>().PlayOneShot(soundDic[name]);
        }else
        {
            //查询是否有该音效
            Debug.Log(name + "_该音频文件没找到！");
        }
        
    }
    /// <summary>
    /// 防止停止音乐的冲突
    /// </summary>
    public void StopOneClip()
    {
        // The null test comes first, so an empty clip slot skips the name check.
        if (transform.GetComponent<AudioSource>().clip&&transform.GetComponent<AudioSource>().clip.name== "打字机")
        {
            transform.GetComponent<AudioSource>().clip = null;
        }
    }
}
