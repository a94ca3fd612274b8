/*
 * Maps string keys (int IDs are converted to text) to motion names with a playing or idle state.
 * Play resolves the name through SceneWorkUtil's motion list, re-registers the motion with the
 * timer and rewinds it to frame 0. Update marks a playing motion idle and unregisters it once its
 * frame position reaches the max. Initialize must run before Add, Play, IsPlaying or Update
 * because it creates the table; Destroy clears it and nulls it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotionPlayer
{
  // Fields...
  private SceneWorkUtil m_ref_SceneWork;
  private ArrayList m_ref_MotionItems;
  // Properties...
  private class MPData
  {
    public enum ENUM_STATUS
    {
      ST_NONE,
      ST_PLAYING,
    };

    public string motionName { get; set; }
    public ENUM_STATUS status { get; set; }
  };

  private Dictionary<string, MPData> m_dicData;

  // Constructors...
  public MotionPlayer()
  {
  }

  // Invoke...
  public void Initialize(SceneWorkUtil i_SceneWork, ArrayList i_MotionItems)
  {
    m_ref_SceneWork = i_SceneWork;
    m_ref_MotionItems = i_MotionItems;

    m_dicData = new Dictionary<string, MPData>();
  }
  public void Destroy()
  {
    if(null != m_dicData)
    {
      m_dicData.Clear();
      m_dicData = null;
    }

    m_ref_SceneWork = null;
    m_ref_MotionItems = null;
  }

  /// <summary>
  /// An ID of 7 and the key "7" address the same entry.
  /// </summary>
  public void Add(int i_ID, string i_MotionName)
  {
    Add( i_ID.ToString(), i_MotionName);
  }
  /// <summary>
  /// Re-adding a key reuses its entry and resets it to ST_NONE, so later Update calls ignore it.
  /// </summary>
  public void Add(string i_Key, string i_MotionName)
  {
    MPData md = null;
    if(!m_dicData.TryGetValue(i_Key, out md))
    {
      md = new MPData();
    }
    md.motionName = i_MotionName;
    md.status = MPData.ENUM_STATUS.ST_NONE;

    m_dicData[i_Key] = md;
  }

  public void Play(int i_ID)
  {
    Play(i_ID.ToString());
  }
  public void Play(string i_Key)
  {
    MPData md = null;
    if(!m_dicData.TryGetValue(i_Key, out md))
    {
      return;
    }

    // An unknown key or an unresolved motion name makes Play return without any change.
    MotionModel m = m_ref_SceneWork.searchMotionItems(m_ref_MotionItems, md.motionName);
    if(null == m)
    {
      return;
    }

    // A motion that is already playing is unregistered first, so a restart does not leave a second
    // timer registration.
    if(MPData.ENUM_STATUS.ST_PLAYING == md.status)
    {
      //再生中なら止める
      m_ref_SceneWork.removeMotionTimer(m);
    }

    MotionValue mv = m.m_ValueArray[0];
    // The rate is forced to 2 here and in Update, which doubles X and Y positions in
    // MotionControl.
    mv.screenSizeRate = 2;
    // When movedFlg is set, timer registration is skipped, but the motion is still rewound and
    // marked playing.
    if(!mv.movedFlg)
    {
      m_ref_SceneWork.setMotionTimer(m);
    }

    // Playback restarts at 0, not at minPositon.
    mv.framePosition = 0;

    md.status = MPData.ENUM_STATUS.ST_PLAYING;
  }

  public bool IsPlaying(int i_ID)
  {
    return IsPlaying(i_ID.ToString());
  }
  public bool IsPlaying(string i_Key)
  {
    MPData md = null;
    if(!m_dicData.TryGetValue(i_Key, out md))
    {
      return false;
    }

    return MPData.ENUM_STATUS.ST_PLAYING == md.status;
  }

  public void Update()
  {
    foreach(KeyValuePair<string, MPData> kvp in m_dicData)
    {
      MPData md = kvp.Value;
      switch(md.status)
      {
      case MPData.ENUM_STATUS.ST_NONE:
      {
        //終了済み。
      }
        break;
      case MPData.ENUM_STATUS.ST_PLAYING:
      {
        // Unlike Play, this lookup has no null check, so the stored name must still resolve.
        MotionModel m = m_ref_SceneWork.searchMotionItems(m_ref_MotionItems, md.motionName);
        MotionValue mv = m.m_ValueArray[0];
        mv.screenSizeRate = 2;
        // A non-looping motion is clamped to maxPositon, so this test fires. A looping one wraps
        // as soon as it exceeds the max, so it only counts as finished if it lands exactly on the
        // max.
        if(mv.maxPositon <= mv.framePosition)
        {
          m_ref_SceneWork.removeMotionTimer(m);

          md.status = MPData.ENUM_STATUS.ST_NONE;
        }
      }
        break;
      default:
        break;
      }
    }
  }
}
