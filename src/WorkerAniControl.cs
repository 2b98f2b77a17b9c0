/*
 * Switches a worker's visible model and its animation. Animators holds one variant per
 * MoveBrickType, each with its own People object, Animator and brick objects. ChangeOnceBrickState
 * shows only the matching variant. ChangeMoveState and TempChangeMoveState then act on whichever
 * variants are active: they show or hide brick objects and set one integer animator parameter to
 * 1, 2 or 3. The Temp path limits the bricks shown to TmepOncesBrick, which ChangeTempOnecBrick
 * sets beforehand.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkerAniControl : MonoBehaviour {

    public enum MoveType{
        Putongzou,
        Banzhuanzou,
        Huanhu
    }
    
    public enum MoveBrickType
    {
        OneBrick,
        TwoBrick,
        ThreeBrick,
        FourBrick
    }
    /// <summary>
    /// One visual variant: its model root, its Animator and the brick objects it can carry.
    /// </summary>
    [System.Serializable]
    public class AniAttribute {
        public MoveBrickType MoveBrickType;
        public Animator Animator;
        public GameObject People;
        public GameObject[] Brick;
        /// <summary>
        /// Highest brick index that TempChangeMoveState shows, stored as the integer value of a
        /// MoveBrickType (OneBrick 0 up to FourBrick 3).
        /// </summary>
        public int TmepOncesBrick;
    }
    private MoveType mWorkerMoveType;
    public AniAttribute[] Animators;

    private int TempGet;
    public bool IsMyWorker = true;

    private static Vector3 brickEffectOffset = new Vector3(-0.475f, -0.128f, 0.278f);
    private static Vector3 brickEffectScale = new Vector3(0.5f, 0.5f, 0.5f);
    
    private void Start()
    {
    }

    /// <summary>
    /// Entries with no People are skipped. Every variant whose type matches is shown and all the
    /// others are hidden.
    /// </summary>
    public void ChangeOnceBrickState(MoveBrickType mMoveBrickType) {
        ProfilerSample.BeginSample("ChangeOnceBrickState");
        foreach (var mAttribute in Animators) {
            if (mAttribute != null && mAttribute.People != null)
            {
                if (mAttribute.MoveBrickType == mMoveBrickType)
                {
                    mAttribute.People.gameObject.SetActive(true);
                }
                else
                {
                    mAttribute.People.gameObject.SetActive(false);
                }
            }
        }
        ProfilerSample.EndSample();
    }

    /// <summary>
    /// Returns the bricks of the first matching variant, or null when none matches.
    /// </summary>
    public GameObject[] GetShowBricks(MoveBrickType mtype)
    {
        foreach (var mAttribute in Animators) {
            if (mAttribute.MoveBrickType == mtype)
            {
                return mAttribute.Brick;
            }
        }

        return null;
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so variant 0, 1 or 2 is activated; the others
    /// are left as they are.
    /// </summary>
    public void RandomTempMode() {
        var mType = Random.Range(0, 3);
        Animators[mType].People.SetActive(true);
    }

    /// <summary>
    /// For each active variant that has at least one brick, the loop writes the same value every
    /// time, so TmepOncesBrick ends as the enum's integer. For example, TwoBrick gives 1, and
    /// Banzhuanzou then shows Brick[0] and Brick[1]. A variant with no bricks keeps its old value.
    /// </summary>
    public void ChangeTempOnecBrick(MoveBrickType moveBrickType) {

        ProfilerSample.BeginSample("ChangeTempOnecBrick");

        foreach (var item in Animators) {
            if (item.People.gameObject.activeSelf) {
                for (int i = 0; i < item.Brick.Length; i++)
                {
                    if (i <= (int)moveBrickType)
                    {
                        item.TmepOncesBrick = (int)moveBrickType;
                    }
                }

            }
        }
        ProfilerSample.EndSample();
    }

    private static bool isSetAniHash = false;
    private static int aniHash;
    
    /// <summary>
    /// The hash is computed on first use and shared by all instances.
    /// </summary>
    private static int mAniHash
    {
        get
        {
            if (!isSetAniHash)
            {
                isSetAniHash = true;
                aniHash = Animator.StringToHash("1");
            }
            return aniHash;
        }
    }
    
    private static int State0 = 0;
    private static int State1 = 1;
    private static int State2 = 2;
    private static int State3 = 3;
    
    /// <summary>
    /// Only variants with an active People object change. Putongzou and Huanhu hide active bricks
    /// and their mapped effects, release the jinzhuan effect, and set the state to 1 or 3.
    /// Banzhuanzou shows every brick and its effect and sets 2.
    /// </summary>
    public void ChangeMoveState(MoveType mMoveType) {
        mWorkerMoveType = mMoveType;
        ProfilerSample.BeginSample("ChangeMoveState");
        foreach (var item in Animators) {
            if (item.People != null && item.People.gameObject.activeSelf) {
                switch (mMoveType) {
                    case MoveType.Putongzou:
                        foreach (var g in item.Brick) {
                            if (g.activeSelf) {
                                g.SetActive(false);
                                // An effect mapped to a brick in mDicBrick_effect follows that
                                // brick's visibility.
                                if (mDicBrick_effect.ContainsKey(g))
                                {
                                    mDicBrick_effect[g].gameObject.SetActive(false);
                                }
                            }
                        }
                        HideJinzhuanEffect();
                        SetInterger(item.Animator,mAniHash, State1);
                        break;
                    case MoveType.Banzhuanzou: {
                        foreach (var g in item.Brick) {
                            if (!g.activeSelf) {
                                g.SetActive(true);
                                if (mDicBrick_effect.ContainsKey(g))
                                {
                                    mDicBrick_effect[g].gameObject.SetActive(true);
                                }
                            }
                        }
                        SetInterger(item.Animator, mAniHash,State2);
                        break;
                    }
                    case MoveType.Huanhu:
                        foreach (var g in item.Brick)
                        {
                            if (g.activeSelf)
                            {
                                g.SetActive(false);
                                if (mDicBrick_effect.ContainsKey(g))
                                {
                                    mDicBrick_effect[g].gameObject.SetActive(false);
                                }
                            }
                        }
                        HideJinzhuanEffect();
                        SetInterger(item.Animator, mAniHash,State3);
                        break;
                }
            }
        }
        ProfilerSample.EndSample();
    }

    /// <summary>
    /// Differs from ChangeMoveState in two ways. Banzhuanzou shows only bricks 0 through
    /// TmepOncesBrick and leaves higher ones as they were. Bricks are toggled without touching
    /// mDicBrick_effect.
    /// </summary>
    public void TempChangeMoveState(MoveType mMoveType) {
        mWorkerMoveType = mMoveType;
        ProfilerSample.BeginSample("TempChangeMoveState");
        foreach (var item in Animators) {
            if (item.People.gameObject.activeSelf) {
                switch (mMoveType) {
                    case MoveType.Putongzou:
                        foreach (var g in item.Brick) {
                            if (g.gameObject.activeSelf) {
                                g.gameObject.SetActive(false);
                            }
                        }
                        HideJinzhuanEffect();
                        SetInterger(item.Animator, mAniHash,State1);
                        break;
                    case MoveType.Banzhuanzou:
                        for (int i = 0; i < item.Brick.Length; i++)
                        {
                            if (i <= item.TmepOncesBrick)
                            {
                                item.Brick[i].gameObject.SetActive(true);
                            }
                        }
                        SetInterger(item.Animator, mAniHash,State2);
                        break;
                    case MoveType.Huanhu:
                        foreach (var g in item.Brick) {
                            if (g.gameObject.activeSelf) {
                                g.gameObject.SetActive(false);
                            }
                        }
                        HideJinzhuanEffect();
                        SetInterger(item.Animator, mAniHash,State3);
                        break;
                }
            }
        }
        ProfilerSample.EndSample();
    }

    /// <summary>
    /// Writes the parameter only when it differs from the current value.
    /// </summary>
    private void SetInterger(Animator manimator,int id, int value)
    {
        if (manimator.GetInteger(id) == value)
        {
            return;
        }
        manimator.SetInteger(id, value);
    }
    
    static float delayTime = 0.1f;
    private static long delaytLong;
    /// <summary>
    /// A fetched effect and the pool it came from; the two are set and cleared together.
    /// </summary>
    private MEffectInfo mJinzhuanEffectInfo;
    private Transform mJinzhuanEffect;
    
    /// <summary>
    /// Maps a brick object to its effect so the effect can be shown and hidden with it; the initial
    /// capacity is 10.
    /// </summary>
    private Dictionary<GameObject, Transform> mDicBrick_effect = new Dictionary<GameObject, Transform>(10);

    /// <summary>
    /// Applies the same playback speed to every variant that has a People object; 2 plays
    /// animations twice as fast.
    /// </summary>
    public void ChangeAniSpeed(float mspeed) {
        ProfilerSample.BeginSample("ChangeAniSpeed");
        foreach (var item in Animators) {
            if (item != null && item.People != null)
            {

                item.Animator.speed = mspeed;

            }
        }
        ProfilerSample.EndSample();
    }

    /// <summary>
    /// Fetches a new effect each call, parents it to this worker at its position, and overwrites
    /// both fields.
    /// </summary>
    private void ShowJinzhuanEffect()
    {
        mJinzhuanEffectInfo = EffectMgr.GetEffect("effect_jinzhuan");
        mJinzhuanEffect = mJinzhuanEffectInfo.GetEffect();
        mJinzhuanEffect.SetParent(transform);
        mJinzhuanEffect.position = transform.position;
    }

    /// <summary>
    /// Nulling the effect after recycling makes a repeated call return early.
    /// </summary>
    private void HideJinzhuanEffect()
    {
        if ( mJinzhuanEffectInfo == null||mJinzhuanEffect == null)
        {
            return;
        }
        mJinzhuanEffectInfo.RecycleEffect(mJinzhuanEffect);
        mJinzhuanEffect = null;
    }

    private System.IDisposable mObserve;
    
}
