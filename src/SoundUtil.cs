/*
 * Keeps one persistent "Sounds" object holding a looping BGM AudioSource followed by seven
 * sound-effect sources, each loaded from Resources by number, and plays them by 1-based number.
 * createComponentAudioSource must run first. The play methods return without sound if the object
 * is missing or AdMobActivity.mannerMode() is nonzero. soundFadeOutNowPlayBGM only clears a flag;
 * update, called each frame, then lowers the current BGM's volume until it stops.
 */
using UnityEngine;
using System;

/// <summary>
/// サウンドユーティリティ
/// </summary>
public static class SoundUtil
{
    //!< 定数
    private const string SOUND_GAME_OBJECT_NAME = "Sounds";
    private const int BGM_NUM = 1;
    private const int SE_NUM = 7;

    /// <summary>
    /// True while the current BGM should keep playing. When it is false, update fades the BGM out.
    /// </summary>
    private static bool m_bPlayBgm = false;
    /// <summary>
    /// Holds the 1-based number of the BGM last started, or -1 when none is active.
    /// </summary>
    private static int m_playBgmNum = -1;

    //サウンドプレイヤーオブジェクト作成
    public static void createComponentAudioSource()
    {
        GameObject LoadGameObject = GameObject.Find(SOUND_GAME_OBJECT_NAME);
        if (null != LoadGameObject)
        {
            //作成済みなら何もしない
            return;
        }

        GameObject goSound = new GameObject(SOUND_GAME_OBJECT_NAME);
        // DontDestroyOnLoad keeps the sources alive across scene loads, and the Find check above
        // stops duplicates from being made.
        UnityEngine.Object.DontDestroyOnLoad(goSound);
        
        int i = 0;
        int nMax = BGM_NUM + SE_NUM;

        //コンポーネント作成
        for (i = 0; i < nMax; i++)
        {
            goSound.AddComponent(typeof(AudioSource));
        }
        // Sources are used by position: index 0 for BGM and indexes 1 to 7 for sound effects.
        AudioSource[] asArray = goSound.GetComponents<AudioSource>();
        AudioSource as_work = null;

        //リソースのロード
        for (i = 0; i < BGM_NUM; i++)
        {
            as_work = asArray[i];
            as_work.playOnAwake = false;
            as_work.loop = true;

            // For i = 0, this loads "sound/bgm01".
            string cacheName = "sound/bgm0" + (i + 1);
            as_work.clip = Resources.Load(cacheName) as AudioClip;
        }

        for (; i < nMax; i++)
        {
            as_work = asArray[i];
            as_work.playOnAwake = false;

            // For i = 1, seId is 1 and the clip is "sound/se001"; for i = 7, it is "sound/se007".
            int seId = (i - BGM_NUM) + 1;
            string name = "sound/se00" + seId;
            as_work.clip = Resources.Load(name) as AudioClip;
        }
    }

    //BGM再生
    public static void soundPlayBGM(int num)
    {
        if (AdMobActivity.mannerMode() != 0)
        {
            //サイレントモードなら再生しない
            return;
        }

        GameObject sound = GameObject.Find(SOUND_GAME_OBJECT_NAME);
        if (null == sound)
        {
            return;
        }

        AudioSource[] asArray = sound.GetComponents<AudioSource>();
        // num is 1-based, so num 1 selects asArray[0].
        AudioSource as_work = asArray[num - 1];

        //ボリューム戻し
        as_work.volume = 1.0f;

        // Volume is reset to 1.0 first because a fade may have lowered it. Stop then Play restarts
        // the clip from its start.
        as_work.Stop();
        as_work.Play();

        m_playBgmNum = num;
        m_bPlayBgm = true;
    }

    //なめこ鳴き声,SE再生
    public static void soundPlayOnShotNamekoSE(int num)
    {
        if (AdMobActivity.mannerMode() != 0)
        {
            //サイレントモードなら再生しない
            return;
        }

        GameObject sound = GameObject.Find(SOUND_GAME_OBJECT_NAME);
        if (null == sound)
        {
            return;
        }

        AudioSource[] asArray = sound.GetComponents<AudioSource>();
        // SE numbers start after the BGM sources, so num 1 selects asArray[1].
        AudioSource as_work = asArray[BGM_NUM + num - 1];

        //止めてから鳴らす
        as_work.Stop();
        as_work.PlayOneShot(as_work.clip);
    }

    //再生中のBGMにフェードアウトをかける
    public static void soundFadeOutNowPlayBGM()
    {
        m_bPlayBgm = false;
    }

    //更新
    public static void update()
    {
        // Nothing to fade when no BGM is active or the BGM is still meant to play.
        if (-1 >= m_playBgmNum)
        {
            return;
        }

        if( true == m_bPlayBgm )
        {
            return;
        }

        GameObject sound = GameObject.Find(SOUND_GAME_OBJECT_NAME);
        if (null == sound)
        {
            return;
        }

        AudioSource[] asArray = sound.GetComponents<AudioSource>();
        AudioSource as_work = asArray[m_playBgmNum - 1];
        bool bStop = false;

        if (as_work.isPlaying)
        {
            //ボリュームを減らしていく
            as_work.volume -= 0.025f;
            if (0.0f >= as_work.volume)
            {
                //ボリュームゼロ判定
                bStop = true;
            }
        }
        else
        {
            //再生止まってたらとめる
            bStop = true;
        }

        // Resetting to -1 makes later update calls return early until soundPlayBGM runs again.
        if (true == bStop)
        {
            //音止め
            as_work.Stop();

            //リセット
            m_playBgmNum = -1;
        }
    }
}
