/*
 * A boss that rides a scene node supplied by BossControl. It picks attacks from a BossCtl
 * controller and, once IsHPHalf holds when an action is due, switches to a faster, tail-only
 * pattern. Start builds the model, moves the head, the five body hit volumes and the tail attack
 * volume onto model bones, and sets up five breath markers. Update waits until BossControl reports
 * the fight has started; it then copies the node pose to movobj, handles damage and steps the
 * ESeiryu state machine. A breath attack disables the body hit volumes and shows markers: if the
 * markers break during the charge the breath fails, otherwise it fires and the volumes come back.
 * Damage hands death to BossControl and passes through DEAD, DEADSHAKE and END, which show the
 * victory result and clean up the water effect.
 */
using UnityEngine;

public class Seiryu : MonsterBase , ISetSystemBridge {

    GameObject  target;         //! 動かすターゲットオブジェクト
    /// <summary>
    /// Read each frame by PlayerAfter; when it is null, movobj is left where it is.
    /// </summary>
    GameObject node;         //! カメラの位置を記録しておく為の物

    private GameObject mHeadColli;   // ボスの頭部当たり判定
    private GameObject[] mWeekColli;  // ボスの首当たり判定
    private Collider mAtkCollider;    // ボスのの攻撃当たり判定

    private BossCtl mBossCtl;         // コントローラー

    EffectObj mTameEff;          // 攻撃タメエフェクト

    EffectObj mBreathEff;        // 攻撃ブレスエフェクト

    GameObject mSippoEff;        // 尻尾エフェクト
    EffectObj mMizuEff;          // 死んだ時の水しぶきエフェクト

    /// <summary>
    /// Stored in mState as int, in declaration order, so RUN is 0, the value set in Start.
    /// </summary>
    enum ESeiryu {                    // sステート
        RUN,                          // 通常走行

        TAIL_BTM,                     // 振り下ろし尻尾攻撃

        TAIL_TOP,                     // 振り上げ尻尾攻撃

        BREATH_ST,                    // ブレス開始
        BREATH,                       // ブレス中

        BREATH_MISS,                  // ブレス失敗

        IKARI,                        // 怒りモード

        DEAD,                         // 討伐

        DEADSHAKE,                    // カメラ振動

        END,                          // 終了
    };

    int mState;                       // デフォルトステート
    /// <summary>
    /// True from BreathStart until the breath fires or fails. While it is true, SkillDamage clears
    /// markers instead of calling SkillCheck.
    /// </summary>
    bool mBreathAtk;                  // ブレス攻撃中？
    float mBreathTim;                 // ブレスタイマー
    int mBreathSFX;                   // ため時SFX

    // セリフ確認用タイマー
    float mTim;

    /// <summary>
    /// Once set by AI it is never cleared, so the tail states return to IKARI instead of RUN.
    /// </summary>
    bool mIkariMode;                  // 怒りモードに移行されているかどうか
    int mIkariState;                 // 怒りステート
    float mIkariTim;                 // 怒りタイマー
    /// <summary>
    /// Speed factor for the tail attacks: 1.0 normally and 1.57 in ikari mode. Example: the tail
    /// animation speed is 0.7 × 1.57 ≈ 1.1, and the sound value is 1.2 × 1.57 ≈ 1.88.
    /// </summary>
    float mMotionSpd;                      // モーションスピード

    /// <summary>
    /// Five names, one per marker given to MarkerInit; they match the HIT_null001–005 bones that
    /// SetCollision uses for the body volumes.
    /// </summary>
    private string[] breath_null = {
        "HIT_null001",
        "HIT_null002",
        "HIT_null003",
        "HIT_null004",
        "HIT_null005"
    };

    float mBreathLength = 1.0f;                         // ブレス長さ

    float mDeadEffTim;                     // 討伐時間

    //====== セッター ======
    //ステートマシンのワークにアクセスするために使うセッター
    //ここで難しい計算をして渡そうとすると処理が重くなるので
    //ステートマシン内で使うとき用に計算した値をしまっておく
    //最大６つ。
    public int WorkInt1 { get { return (0);} set {} }
    /// <summary>
    /// Each getter returns a fixed default and each setter drops its value; none of these hold
    /// state.
    /// </summary>
    public int WorkInt2 { get { return (0);} set {} }
    public int WorkInt3 { get { return (0);} set {} }
    public int WorkInt4 { get { return (0);} set {} }
    public int WorkInt5 { get { return (0);} set {} }
    public int WorkInt6 { get { return (0);} set {} }
                                                     
    public float WorkFloat1 { get { return (0);} set {} }
    public float WorkFloat2 { get { return (0);} set {} }
    public float WorkFloat3 { get { return (0);} set {} }
    public float WorkFloat4 { get { return (0);} set {} }
    public float WorkFloat5 { get { return (0);} set {} }
    public float WorkFloat6 { get { return (0);} set {} }

    public string WorkString1 { get { return (string.Empty); } set { } }
    public string WorkString2 { get { return (string.Empty); } set { } }
    public string WorkString3 { get { return (string.Empty); } set { } }

    // Use this for initialization
	void Start () {

        node = BossControl.GetNode("SeiryuNode");

        // m_Param is created and IkariEnable called before base.Start runs.
        if (GameGlobal.GameMode == GameGlobal.NORMAL)
            m_Param = new MonsterParam(EnemyGlobal.N_SEI_HP);
        else
            m_Param = new MonsterParam(EnemyGlobal.SEI_HP);

        m_Param.IkariEnable();

        base.Start();

        // ボスのモデル取得
        var prefab = AsbUtil.GetAsbGameObject(gameObject, 0);
        mdl = Instantiate(prefab) as GameObject;
        mdl.transform.parent = gameObject.transform;
        mdl.transform.localPosition = Vector3.zero;
        mdl.transform.localScale = Vector3.one;

        // 各当たり判定生成
        SetCollision();

        // マーカー初期セット
        MarkerInit(5, breath_null, 0.2f,new MonsterColli.MC_TriggerParam(MarkerHit));
        mBreathAtk = false;

        movobj = SetSystemMgr.GetSetObject(this.gameObject).gameObject;

        // 流し尻尾攻撃エフェクト取得
        prefab = AsbUtil.GetAsbGameObject(gameObject, 2);
        mSippoEff = Instantiate(prefab) as GameObject;
        mSippoEff.transform.parent = Util.FindChild(mdl.transform, "J_sippo03");
        mSippoEff.transform.localPosition = Vector3.zero;

        // AI's switch handles action numbers 0 to 2.
        mBossCtl = new BossCtl( 3 );
        mIkariMode = false;
        mIkariState = 0;
        mMotionSpd = 1.0f;
        mIkariTim = 0.0f;

        mState = 0;



    }
    /// <summary>
    /// Must run after mdl exists, because each volume is reparented onto a model bone and so
    /// follows the animation.
    /// </summary>
    void SetCollision()
    {
        // 頭部当たり判定
        mHeadColli = Util.FindChild(transform, "Head").gameObject;
        MonsterColli colli = mHeadColli.AddComponent<MonsterColli>();
        mHeadColli.transform.parent = Util.FindChild(mdl.transform, "J_atama");
        mHeadColli.transform.localPosition = Vector3.zero;
        mHeadColli.layer = 8;
        colli.SetTrg(WeekHit);

        mWeekColli = new GameObject[5];
        // i runs from 1 to 5: "Week1" moves onto bone "HIT_null001", takes that bone's name, and
        // is stored at index i-1. All five share WeekHit.
        for (var i = 1; i < 6; i++)
        {
            // 体当たり判定
            var obj = Util.FindChild(transform, "Week" + i).gameObject;
            colli = obj.AddComponent<MonsterColli>();
            obj.transform.parent = Util.FindChild(mdl.transform, "HIT_null00" + i);
            obj.name = "HIT_null00" + i;
            obj.transform.localPosition = Vector3.zero;
            obj.layer = 8;
            colli.SetTrg(WeekHit);
            mWeekColli[i - 1] = obj;
        }


        // 攻撃当たり判定
        mAtkCollider = Util.FindChild(transform, "Attack").gameObject.GetComponent<Collider>();
        mAtkCollider.transform.parent = Util.FindChild(mdl.transform, "J_sippo03");
        mAtkCollider.transform.localPosition = Vector3.zero;
    }

    //毎フレーム呼ばれます
    void Update () {
        // Nothing, not even node following, happens before the fight starts.
        if (!BossControl.IsStart())
        {
            return;
        }


        DamageExe();

        PlayerAfter();
        SkillDamage();

        // Turned off first every frame, so a tail case that enables it leaves it on only until the
        // next Update.
        mAtkCollider.enabled = false;    // 尻尾の攻撃判定は振り終わりの1フレームだけ
        switch (mState)
        {
            // 通常状態
            case (int)ESeiryu.RUN:
                AI();
                break;
            // 振り下ろし尻尾攻撃待機
            case (int)ESeiryu.TAIL_BTM:
                // Waits for the attack animation to reach its end check (0.3), then turns on the
                // tail hit and goes back to running.
                if (IsAnimationEnd(0.3f))
                {
                    // 攻撃当たり判定有効
                    mAtkCollider.enabled = true;
                    mAtkCollider.isTrigger = true;
                    if (mIkariMode)
                    {
                        ChangeMotion("run");
                        mState = (int)ESeiryu.IKARI;
                    }
                    else
                    {
                        ChangeMotion("run");
                        mState = (int)ESeiryu.RUN;
                    }
                }
                break;
            // 振り上げ尻尾攻撃待機
            case (int)ESeiryu.TAIL_TOP:
                if (IsAnimationEnd(0.3f))
                {
                    // 攻撃当たり判定有効
                    mAtkCollider.enabled = true;
                    mAtkCollider.isTrigger = true;
                    if (mIkariMode)
                    {
                        ChangeMotion("run");
                        mState = (int)ESeiryu.IKARI;
                    }
                    else
                    {
                        ChangeMotion("run");
                        mState = (int)ESeiryu.RUN;
                    }
                }
                break;
            // ブレス開始
            case (int)ESeiryu.BREATH_ST:
                // マーカー待機中、地面にブレスが出るタイミングまで
                if (BreathWait())
                {
                    SetBreathEff();
                    // BossControl is told 0.6 and 1.2 for the breath hit; the markers are then
                    // removed because the breath has fired.
                    BossControl.DamageOn(0.6f, 1.2f);
                    // ブレス攻撃
                    mBreathAtk = false;
                    mBreathTim = 0.0f;
                    // マーカー削除
                    MarkerDelete();

                    // ブレスモーション
                    mdl.animation["attackB2"].wrapMode = WrapMode.Once;
                    ChangeMotion("attackB2");

                    mState = (int)ESeiryu.BREATH;
                }
                break;
            // ブレス攻撃中
            case (int)ESeiryu.BREATH:
                // Ends when attackB2, played once, stops; the body hit volumes turned off in
                // BreathStart come back on here.
                if (BreathExe())
                {
                    CollisionEnable();
                    ChangeMotion("run");
                    mState = (int)ESeiryu.RUN;
                }
                break;
            // ブレス失敗
            case (int)ESeiryu.BREATH_MISS:
                // Same return path after the failure animation attackB3.
                if (IsAnimationEnd())
                {
                    CollisionEnable();
                    ChangeMotion("run");
                    mState = (int)ESeiryu.RUN;
                }
                break;
            // 怒りモード/ダメージ
            case (int)ESeiryu.IKARI:
                IkariModeExe();
                break;
            // 討伐
            case (int)ESeiryu.DEAD:
                Dead();
                break;
            // Dead already reset mTim, so the victory step runs after 0.5 s of counting here.
            case (int)ESeiryu.DEADSHAKE:
                DeadEff();
                mTim += Time.deltaTime;
                if (mTim >= 0.5f)
                {
                    BossSound.BgmStop();
                    Sequence.BossResult();
                    SoundMgr.SEPlay(SoundID.SE_IYO);
                    ResultTextUI.In(ResultTextUI.VICTORY);
                    CameraMgr.Shake(CameraMgr.eCamID.Main, 1.0f);
                    mState = (int)ESeiryu.END;
                }
                break;
            // Only the water effect upkeep continues; the state never leaves END.
            case (int)ESeiryu.END:
                DeadEff();
                break;
        }

    }
    void PlayerAfter()
    {
        if (node == null)
        {
            return;
        }

        Vector3 pos = node.transform.position;
        Quaternion rot = node.transform.rotation;
        // movobj takes both the node's world position and its rotation each frame.
        movobj.transform.position = pos;
        movobj.transform.rotation = rot;
    }

    void AI()
    {
        mBossCtl.Update();

        // Nothing happens until BossCtl reports an action is due; the speed is set to 100 before
        // one is chosen.
        if (mBossCtl.IsAction())
        {
            mBossCtl.SetSpd(100);

            // 体力半分きっているなら
            if (IsHPHalf())
            {
                m_Param.IkariStart();
                mMotionSpd = 1.57f;
                mIkariMode = true;
                mState = (int)ESeiryu.IKARI;
                return;
            }

            switch (mBossCtl.GetActNo())
            {
                case 0:
                    TailStart();
                    break;
                case 1:
                    TailStart2();
                    break;
                case 2:
                    BreathStart();
                    break;
            }
            // Restarts BossCtl after each chosen action.
            mBossCtl.ReStart();
        }

    }

    // 尻尾攻撃モーション
    void TailStart()
    {
        BossSound.SEPlay(SoundID.SEIRYU_ATTACK1);
        BossSound.SEPlay(SoundID.SEIRYU_ATTACK2, 1.2f * mMotionSpd);

        // Rewinding to 0 lets the same clip replay from the start even if it was played last.
        mdl.animation["attackA"].time = 0.0f;
        mdl.animation["attackA"].speed = 0.7f * mMotionSpd;
        ChangeMotion("attackA");

        mState = (int)ESeiryu.TAIL_BTM;
    }

    void TailStart2()
    {
        BossSound.SEPlay(SoundID.SEIRYU_ATTACK1);
        BossSound.SEPlay(SoundID.SEIRYU_ATTACK2, 1.2f * mMotionSpd);

        mdl.animation["attackA2"].time = 0.0f;
        mdl.animation["attackA2"].speed = 0.7f * mMotionSpd;
        ChangeMotion("attackA2");

        mState = (int)ESeiryu.TAIL_TOP;
    }

    // ブレス開始モーション
    void BreathStart()
    {
        // 当たり判定を無効にしておく
        CollisionDisable();

        mBreathAtk = true;
        // マーカーセット
        MarkerStart();

        // 強制変更
        ChangeMotion("attackB1");

        // 溜めエフェクト発動
        var bres = Util.FindChild(mdl.transform, "bres_null");
        mTameEff = EffectMgr.PlayOneShot(
            EffectMgr.PRIVATE,
            EffectMgr.SEIRYU_TAME_EFF,
            bres.gameObject,
            5.0f);

        // The loop handle is kept so that BreathWait can stop it on both the success and the
        // failure path.
        mBreathSFX = BossSound.SELoop(SoundID.SEIRYU_TAME);

        mState = (int)ESeiryu.BREATH_ST;
    }

    // ブレス開始ステート
    bool BreathWait()
    {
        bool result = false;

        // マーカー処理実行
        MarkerExe();

        // マーカー位置がずれたか？
        if (IsMarkerBreak())
        {
            BossSound.SEStop(mBreathSFX);
            // ブレスを失敗させる
            BreathMiss();
            return false;
        }

        // The charge lasts as long as attackB1 is playing.
        if (mdl.animation.isPlaying == false)
        {
            BossSound.SEStop(mBreathSFX);
            result = true;
        }
        return result;
    }

    // ブレスエフェクト発生
    void SetBreathEff()
    {
        BossSound.SEPlay(SoundID.SEIRYU_BREATH);
        //ブレスエフェクト発動
        var bres = Util.FindChild(mdl.transform, "bres_null");
        mBreathEff = EffectMgr.PlayOneShot(
            EffectMgr.PRIVATE,
            EffectMgr.SEIRYU_BREATH_EFF,
            bres.gameObject,
            1.0f);

        // The emitter is reset to the bone origin and turned 180° around z; the whole effect is
        // scaled 2.5.
        mBreathEff.m_Emit.transform.localPosition = Vector3.zero;
        mBreathEff.m_Emit.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
        mBreathEff.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);

    }

    bool BreathExe()
    {
        bool result = false;

        if (mdl.animation.isPlaying == false)
            result = true;

        return result;
    }

    void BreathMiss()
    {
        mBreathAtk = false;
        // Passes -3 through Damage, so the hit sound, DamageStart and the death check all run.
        Damage(-3);
        // アイドルモーション
        mdl.animation["attackB3"].wrapMode = WrapMode.Once;
        ChangeMotion("attackB3");

        BossSound.SEPlay(SoundID.SEIRYU_MATOBREAK);

        mState = (int)ESeiryu.BREATH_MISS;
    }


    void IkariModeExe()
    {
        if(PlayerMgr.IsDead()) return;

        switch (mIkariState)
        {
            case 0:
                // Random.Range with ints excludes 2, so the two tail attacks are chosen 50/50.
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    TailStart2();
                }
                else
                {
                    TailStart();
                }
                mIkariTim = 0.0f;
                mIkariState++;
                break;
            case 1:
                mIkariTim += Time.deltaTime;
                // After each tail, 0.3 s of waiting passes before mIkariState 0 starts the next
                // tail.
                if (mIkariTim >= 0.3f)
                {
                    mIkariTim = 0.0f;
                    mIkariState = 0;
                }
                break;
        }
    }

    void WeekHit(Collider collider)
    {
        if (collider.gameObject.tag.CompareTo("ya") == 0)
        {
            // 弓矢を所有しているなら
            var sonic = collider.GetComponent<Sonic>();
            if (sonic != null)
            {
                // ダメージ食らった時のエフェクト
                var eff = EffectMgr.PlayOneShot(
                    EffectMgr.COMMON,
                    EffectMgr.HITMARK_EFF,
                    sonic.GetTraget(),
                    0.2f);

                eff.SizeScale(2.0f);
                eff.VelocityScale(-5.0f);

                // After death the Sonic only loses its target and is not deleted.
                if( m_Param.IsDead() )
                {
                    sonic.SetTarget(null);
                    return;
                }
                // ダメージ音
                SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);

                // ダメージ発生
                DamageStart();
                sonic.Delete();

                // ダメージ
                Damage(PlayerMgr.AtkDamage());

            }
        }
    }

    void MarkerHit(Collider collider,int param)
    {
        if (collider.gameObject.tag.CompareTo("ya") == 0)
        {
            // 弓矢を所有しているなら
            var sonic = collider.GetComponent<Sonic>();
            if (sonic != null)
            {
                // Only a Sonic aimed at this exact marker destroys it.
                if (sonic.GetTraget() == GetMarker(param))
                {
                    // ダメージ食らった時のエフェクト
                    MarkerHitEffect(GetMarker(param));

                    // ダメージ音
                    SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);

                    // マーカー削除
                    MarkerDestroy(param);
                }
            }
        }
    }

    void Dead()
    {
        // Resets the timer that DEADSHAKE counts up to 0.5 s.
        mTim = 0.0f;

        mState = (int)ESeiryu.DEADSHAKE;
    }

    protected override void Damage(int dmg, bool hit = true)
    {
        // ダメージ音
        SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);

        //ダメージ発生
        DamageStart();

        m_Param.CalcHp(dmg);
        if (m_Param.IsDead())
        {
            // 討伐時はBossControlにアクセス
            BossControl.Dead();

            if (GameGlobal.GameMode == GameGlobal.NORMAL)
                DropKoban(EnemyGlobal.N_SEI_KOBAN);
            else
                DropKoban(EnemyGlobal.SEI_KOBAN);

            CollisionDisable();

            Ya.TargetDelete(this.gameObject);
            BossSound.SEPlay(SoundID.SEIRYU_DEAD);
            ChangeMotion("deth");

            // 水しぶきエフェクトセット
            var node = BossControl.GetNode("MizueffNode");
            mMizuEff = EffectMgr.PlayOneShotDelay(
                EffectMgr.PRIVATE,
                EffectMgr.SEIRYU_MIZU_EFF,
                node,
                1.6f);
            // Kept after playing, so DeadEff must destroy it once IsEnd reports true.
            mMizuEff.NonDestroy();
            mMizuEff.m_Emit.useWorldSpace = false;

            mDeadEffTim = 0.0f;

            BossSound.SEPlay(SoundID.SEIRYU_MIZU, 1.5f);

            mState = (int)ESeiryu.DEAD;
        }
    }

    void SkillDamage()
    {
        if (mBreathAtk)
        {
            // During the breath charge a skill hit removes the markers, and SkillCheck is skipped.
            if (PlayerMgr.IsSkillDmg())
            {
                MarkerDelete();
            }
        }
        else SkillCheck();
    }

    // 当たり判定をオンにする
    void CollisionEnable()
    {
        mHeadColli.GetComponent<Collider>().enabled = true;
        foreach (var i in mWeekColli)
        {
            i.GetComponent<Collider>().enabled = true;
        }
    }

    // 当たり判定をオフにする
    void CollisionDisable()
    {
        mHeadColli.GetComponent<Collider>().enabled = false;
        // Each disabled volume is also passed to Ya.TargetDelete.
        Ya.TargetDelete(mHeadColli);
        foreach (var i in mWeekColli)
        {
            i.GetComponent<Collider>().enabled = false;
            Ya.TargetDelete(i);
        }
    }

    // 死んだ時のエフェクト発生
    void DeadEff()
    {
        if (mMizuEff != null)
        {
            // Both local and world rotations are zeroed every frame.
            mMizuEff.transform.localEulerAngles = Vector3.zero;
            mMizuEff.transform.eulerAngles = Vector3.zero;
            if (mMizuEff.IsEnd())
            {
                Destroy(mMizuEff.gameObject);
                // Nulling the reference makes later calls skip all work.
                mMizuEff = null;
            }
        }
    }

    void MarkerHitEffect(GameObject collider)
    {
        // The marker's parent name is looked up under the model; the hit mark plays only if a
        // match is found.
        var obj = collider.transform.parent.gameObject;

        var markerobj = Util.FindChild(mdl.transform, obj.name);

        if (markerobj != null)
        {
            // ダメージ食らった時のエフェクト
            var eff = EffectMgr.PlayOneShot(
                EffectMgr.COMMON,
                EffectMgr.HITMARK_EFF,
                markerobj.gameObject,
                0.2f);

            eff.SizeScale(2.0f);
            eff.VelocityScale(-3.0f);
        }
    }
}
