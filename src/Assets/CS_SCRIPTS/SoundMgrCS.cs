/*
 * Sound playback is reached through static methods that forward to the one SoundMgr component
 * stored in instance by Awake, so callers need no reference to the object. Start hands m_SePlayMax
 * to AudioInit and then runs the base Start, and Update defers to the base Update.
 */
using UnityEngine;

public class SoundMgr : SoundBase
{
    /// <summary>
    /// Read only once, in Start, where it goes to AudioInit; later changes are not passed on.
    /// </summary>
    public int m_SePlayMax;

    //インスタンス化
    public static SoundMgr instance = null;

    public SoundMgr()
    {
    }

    //BGM再生
    public static void BGMPlay(int no)
    {
        instance._BGMPlay(no);
    }

    //BGM停止
    public static void BGMStop()
    {
        instance._BGMStop();
    }

    //BGMフェード停止
    public static void BGMFStop()
    {
        instance._BGMFStop();
    }

    //BGM一時停止
    public static void BGMPause()
    {
        instance._BGMPause();
    }

    public static void ComSEPlay(int no)
    {
        // Does nothing until Awake has set instance, as do the other sound-effect and voice
        // wrappers below.
        if(instance != null) instance._ComSEPlay(no);
    }

    public static void ComSEPlay(int no, float delay)
    {
        if(instance != null) instance._ComSEPlay(no, delay);
    }

    public static void SEPlay(int no)
    {
        if (instance != null) instance._SEPlay(no);
    }

    public static void SEPlay(int no, float delay)
    {
        if(instance != null) instance._SEPlay(no, delay);
    }

    //繰り返し再生（戻り値はcontrolNo）
    public static int SELoop(int no)
    {
        if (instance != null) return instance._SELoop(no);
        // -1 tells the caller no loop was started, because no instance exists yet.
        return -1;
    }

    //停止
    public static void SEStop(int ctlno)
    {
        if (instance != null) instance._SEStop(ctlno);
    }

    //Voiceクリップ鳴らし
    public static void VoicePlay(int no)
    {
        if (instance != null) instance._VoicePlay(no);
    }

    //Voiceクリップ鳴らし
    public static void VoicePlay(int no, float delay)
    {
        if (instance != null) instance._VoicePlay(no, delay);
    }

    void Awake()
    {
        // If several SoundMgr objects wake, the last one to run Awake becomes instance.
        instance = gameObject.GetComponent<SoundMgr>(); 
    }

    void Start()
    {
        // AudioInit is called ahead of base.Start; keep this order when editing.
        AudioInit(m_SePlayMax);
        base.Start();
    }

    void Update()
    {
        base.Update();
    }
}
