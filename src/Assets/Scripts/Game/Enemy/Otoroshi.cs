/*
 * An enemy that hangs high above its placed spot until the player comes within a short distance in
 * front of it, then falls to its recorded ground height with an effect, a sound and a camera
 * shake. Start records the ground height of the set object (movobj), lifts it to 8.0 and builds
 * the model. Update runs the damage checks each frame and then advances mState. Hits from objects
 * tagged "ya" arrive through OnTriggerEnter and go into Damage, which on death hides the model and
 * jumps mState to 5, from which the dead timer leads to the object's removal.
 */
using UnityEngine;

//エネミー用[System.Serializable]付けとくといいよ
//Inspectorでオブジェクト生成した時に分かりやすい
[System.Serializable]
public class Otoroshi : MonsterBase , ISetSystemBridge{

    private GameObject target;
    float m_gravity;            //重力値
    float ground_y;             //地面OBJ位置
    GameObject dmg_colli;       //ダメージ判定

    /// <summary>
    /// Values used: 0 start, 1 waiting for the player, 2 falling, 3 landed (no case handles it, so
    /// the enemy just idles), 5 waiting on the dead timer, 6 cleanup. Damage can jump to 5 from any
    /// of them.
    /// </summary>
    private int mState;
    /// <summary>
    /// Depth window in z units ahead of the enemy, read by IsPlayerNear.
    /// </summary>
    float pl_area = 7.0f;

    //====== セッター ======
    //ステートマシンのワークにアクセスするために使うセッター
    //ここで難しい計算をして渡そうとすると処理が重くなるので
    //ステートマシン内で使うとき用に計算した値をしまっておく
    //最大６つ。
    public int WorkInt1 { get { return (0);} set {} }
    /// <summary>
    /// Each getter returns a fixed default and each setter drops its value, so nothing written
    /// through these properties is kept.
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

    //========================
    // Use this for initialization
    void Start () {

        base.Start();

        // Hit points and, in Damage, the dropped koban both come from the NORMAL or the other set
        // of EnemyGlobal constants, chosen by game mode.
        if (GameGlobal.GameMode == GameGlobal.NORMAL)
            m_Param = new MonsterParam(EnemyGlobal.N_OTO_HP);
        else
            m_Param = new MonsterParam(EnemyGlobal.OTO_HP);


        // The model is a child of this object, so hiding mdl on death leaves the root, its trigger
        // and its scripts running.
        var prefab = AsbUtil.GetAsbGameObject(gameObject, 0);
        mdl = Instantiate(prefab) as GameObject;
        mdl.transform.parent = gameObject.transform;
        mdl.transform.localPosition = Vector3.zero;
        mdl.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        Vector3 rot = Vector3.zero;
        rot.x = 270.0f;
        rot.z = 90.0f;
        mdl.transform.localEulerAngles = rot;

        // Height changes are made on movobj, not on this transform. ground_y is movobj's placed
        // local y, taken before the lift to 8.0, and Otoshi brings it back down to exactly that
        // value.
        movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
        //初期設定
        Vector3 otoroshi_pos = movobj.transform.localPosition;
        ground_y = otoroshi_pos.y;
        //高さを変更
        otoroshi_pos.y = 8.0f;

        //動かすOBJにまとめて適用
        movobj.transform.localPosition = otoroshi_pos;

        //当たり判定
        dmg_colli = Util.FindChild(transform, "DamageColli").gameObject;

        target = PlayerMgr.GetPlayer().gameObject;

        // Starting fall speed; Otoshi adds deltaTime to it on every falling frame, so the drop
        // speeds up.
        m_gravity = 20.4f;

        SetDmgMatObj(mdl);
        mState = 0;

    }

    //毎フレーム呼ばれます
    void Update () {

        // Damage and skill checks run before the state switch, so a death that sets mState to 5 is
        // acted on in this same frame.
        DamageExe();

        SkillCheck();   // スキルダメージ判定
 
        switch (mState)
        {
            case 0:
                // The first Update frame passes straight on to waiting for the player.
                mState++;
                break;

            case 1:

                if (IsPlayerNear() == true)
                {
                    mState++;
                }
                break;

            case 2:
                Otoshi();
                break;

            // Only Damage sets state 5, once HP runs out; the object stays until DeadTimerCount
            // reports true.
            case 5:

                if (DeadTimerCount() == true)
                {
                    //本体を消去
                    SetSystemMgr.SetDead(gameObject, true);
                    mState++;
                }

                break;

            case 6:
                // movobj is made active again before this object is destroyed.
                movobj.SetActive(true);
                Destroy(gameObject);
                break;
 
        }



    }
    bool IsPlayerNear()
    {
        bool near = false;

        Vector3 otoroshi_pos = movobj.transform.position;

        // Positive when the enemy is ahead of the player's front point. Example: enemy z 105,
        // front z 100 gives 5, which lies inside 0–7, so the enemy is near; once the player has
        // passed, the value is negative and never counts.
        float dis = otoroshi_pos.z - PlayerMgr.GetPlayer().FrontPosition().z;

        if(dis > 0.0f && dis < pl_area){
            near = true;
        }

        //プレイヤーとの距離
        return near;
    }

    void Otoshi()
    {

        Vector3 otoroshi_pos = movobj.transform.localPosition;

        //重力増加
        m_gravity += Time.deltaTime;
        //下がる速度に重力を足した分の値を
        //下がるスピードにかける
        otoroshi_pos.y -= (m_gravity * Time.deltaTime);

        //一定の高さまで下がったら
        if(otoroshi_pos.y <= ground_y){
            //落とす時の効果音
            EffectMgr.PlayOneShot(
                EffectMgr.COMMON,
                EffectMgr.DOSUN_EFF,
                this.gameObject);

            SoundMgr.SEPlay(
                    SoundID.SE_DOSUN);


            //ダストで地面にめり込まないように
            otoroshi_pos.y = ground_y;

            CameraMgr.Shake(CameraMgr.eCamID.Main, 0.3f);
            
            // From 2 to 3, which ends the fall.
            mState++;
        }

        movobj.transform.localPosition = otoroshi_pos;


    }


    private void OnTriggerEnter(Collider collider)
    {
        if ( collider.gameObject.tag.CompareTo("ya") == 0 )
        {
            // 弓矢を所有しているなら
            var sonic = collider.GetComponent<Sonic>();
            if ( sonic != null )
            {
                // Only a Sonic aimed at this enemy counts. Its target is cleared first, so it
                // cannot hit again.
                if( sonic.GetTraget() == this.gameObject ){

                    sonic.SetTarget(null);

                    // An already dead enemy takes no further damage.
                    if (m_Param.IsDead())
                        return;

                    Damage(PlayerMgr.AtkDamage());
                    // The Sonic is deleted only when the hit leaves the enemy alive; on a killing
                    // hit it is kept.
                    if (!m_Param.IsDead())
                        sonic.Delete();
                }
            }
        }
    }

    protected override void Damage( int dmg, bool hit=true)
    {

        if (hit)
        {
            var eff = EffectMgr.PlayOneShot(
                EffectMgr.COMMON,
                EffectMgr.HITMARK_EFF,
                movobj,
                0.2f
                );

            // The hit mark is raised 0.92 above movobj's origin.
            Vector3 mpos = eff.transform.localPosition;
            mpos.y = mpos.y + 0.92f;
            eff.transform.localPosition = mpos;
        }
        //ダメージ発生
        DamageStart();

        SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);

        Animation anime = gameObject.GetComponent<Animation>();
        if(anime != null)
            anime.Stop();

        // HP is reduced before the death check, so the hit that empties HP runs the death branch
        // once.
        m_Param.CalcHp(dmg);

        //残り体力が無くなったら
        if (m_Param.IsDead())
        {

            Ya.TargetDelete(this.gameObject);

            dmg_colli.SetActive(false);

            DeadEffect();

            SoundMgr.VoicePlay(SoundID.VO_BOSS_DEAD);

            //音符だけになってるので
            //レイヤーそのままだと敵認識してしまうため
            //レイヤー変更をおこなう
            gameObject.layer = 12;


            if (GameGlobal.GameMode == GameGlobal.NORMAL)
                DropKoban(EnemyGlobal.N_OTO_KOBAN);
            else
                DropKoban(EnemyGlobal.OTO_KOBAN);

            // Only the model is hidden; state 5 then waits for the dead timer before removal.
            mdl.SetActive(false);

            // 死亡へ
            mState = 5;
        }

    }

}
