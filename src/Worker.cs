/*
 * Drives one worker through a level. It enters along the entry path and loops along a move path.
 * At a marked pickup point it takes on bricks, walks them to the path spot nearest their build
 * position, and throws them into place for coins. Init places the worker, and Start with
 * InitAniControl binds the speed, income and carry-count streams. AutoMove runs a per-fixed-update
 * walk and starts BrickBuildCheck, a per-late-update loop; the two share UsingBrickInfo and
 * brickdispoint, which AutoMove fills at a pickup and BrickBuildCheck empties once in reach. Every
 * subscription is tied to this object with AddTo, so it ends when the object is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;
using System.Linq;

public class Worker : MonoBehaviour, IWorker
{
    /// <summary>
    /// World offset added to a landed brick's position when placing its effect in BrickBuildCheck.
    /// </summary>
    public static Vector3 mEffectOffset { get; } = new Vector3( -0.3f , 0.4f , 0.125f);
    /// <summary>
    /// Kept equal to the latest WorkerIncome value through the subscription set up in Init.
    /// </summary>
    public float MakeMoney;
    public float MoveSpeed { get; set; }
    public List<GamePathInfoPos> EnterMapPaths { get; set; }
    public List<GamePathInfoPos> MovePaths { get; set; }
    public List<GamePathInfoPos> MovePaths2 { get; set; }
    public bool IsWorking { get; set; } = true;
    public WorkerIndexInfo WorkerIndexInfo { get; set; }
    /// <summary>
    /// Path number the worker currently follows: it starts at 1 in Init, and when a pickup finds no
    /// bricks the next path is this plus one.
    /// </summary>
    protected int MovingPathIndex;
    /// <summary>
    /// Distance to brickdispoint within which BrickBuildCheck places the carried bricks.
    /// </summary>
    protected float BrickMinDis = 1f;
    /// <summary>
    /// Bricks being carried. AutoMove fills it at a pickup point and BrickBuildCheck clears it
    /// after throwing them, so an empty list means there is nothing to place.
    /// </summary>
    protected List<BrichInfo> UsingBrickInfo = new List<BrichInfo>( 4 );
    /// <summary>
    /// Path spot nearest the first carried brick, as computed by CountMinPoint.
    /// </summary>
    protected Vector3 brickdispoint;
    protected int MoveBricks;
    protected WorkerAniControl mWorkerAniControl;
    protected int mWorkerLevel;
    protected Vector3 mAddPos = new Vector3(0f , 1f , 0f);
    protected Transform childTran;
    protected Vector3 chiTransRotation;
    private GamePathInfoPos minDisPoint;
    protected Vector3 targetPointPos;
    /// <summary>
    /// Scratch pair for the neighbours of the nearest path point in CountMinPoint, reused between
    /// calls.
    /// </summary>
    private GamePathInfoPos[] nearpoints = new GamePathInfoPos[2];
    /// <summary>
    /// Reused working copy of the path in CountMinPoint, presized to 20 entries.
    /// </summary>
    private List<GamePathInfoPos> mList_CountMovePaths = new List<GamePathInfoPos>( 20 );

    public void Awake()
    {
        // Child index is WorkerOnceBricks minus one, so a carry count of 1 selects the first
        // child.
        childTran = transform.GetChild( GameDataMgr.Simple.Data.WorkerOnceBricks - 1 );

        Init();
    }

    public virtual void Start()
    {
        ProfilerSample.BeginSample( "A" );
        // Binds the animation streams only when no controller is set yet, so the subscriptions are
        // not doubled.
        if ( mWorkerAniControl == null )
        {
            InitAniControl();
        }
        mWorkerAniControl.ChangeMoveState( WorkerAniControl.MoveType.Putongzou );
        WorkerIndexInfo = GetComponent<WorkerIndexInfo>();

        ProfilerSample.EndSample();
    }

    public virtual void CheckIsDiscardBrick( Action<bool> isDiscardBrick )
    {

    }

    public virtual void Init()
    {
        mWorkerLevel = GameDataMgr.Simple.MakingLevel;
        // Path 0 is the entry path and path 1 the first loop path of the current level.
        EnterMapPaths = MapDataGet.GetData( mWorkerLevel ).MovePaths( 0 );
        MovePaths = MapDataGet.GetData( mWorkerLevel ).MovePaths( 1 );
        MovingPathIndex = 1;

        if ( EnterMapPaths == null || MovePaths == null )
        {
            IDebug.LogError( "路径信息为空" );

            return;
        }

        // Starts on the first entry point facing the second, so the entry path needs at least two
        // points.
        transform.position = EnterMapPaths[ 0 ].Pos;
        transform.LookAt( EnterMapPaths[ 1 ].Pos );

        Singlton<MainGame>.Instance.WorkerIncome
        .Subscribe( value =>
        {
            MakeMoney = value;
        } )
        .AddTo( this );
    }

    protected void InitAniControl()
    {
        mWorkerAniControl = GetComponent<WorkerAniControl>();

        Singlton<MainGame>.Instance.WorkerSpeedControl.WorkerNowSpeed
        .Subscribe( value =>
        {
            MoveSpeed = value;
            // Animation plays at a fifth of move speed; a speed of 5 gives an animation speed of
            // 1.
            mWorkerAniControl.ChangeAniSpeed( value * 0.2f );
        } )
        .AddTo( this );

        Singlton<MainGame>.Instance.WorkerOnceMoveBricks
        .Subscribe( value =>
        {
            // The carry count is 1-based and the enum 0-based, so carrying 1 brick selects enum
            // value 0.
            mWorkerAniControl.ChangeOnceBrickState( ( WorkerAniControl.MoveBrickType ) ( value - 1 ) );
        } )
        .AddTo( this );
    }

    public virtual void SetActionState( WorkerActionState state )
    {
        // Null and DiscardBrick both return to Putongzou; only Brick selects Banzhuanzou.
        switch ( state )
        {
            case WorkerActionState.Null:
                {
                    mWorkerAniControl.ChangeMoveState( WorkerAniControl.MoveType.Putongzou );
                }
                break;

            case WorkerActionState.Brick:
                {
                    mWorkerAniControl.ChangeMoveState( WorkerAniControl.MoveType.Banzhuanzou );
                }
                break;

            case WorkerActionState.DiscardBrick:
                {
                    mWorkerAniControl.ChangeMoveState( WorkerAniControl.MoveType.Putongzou );
                }
                break;
        }
    }

    public virtual void SetEnterMapPaths( Vector3[] paths )
    {
    }

    public virtual void UpdateMovePaths( Vector3[] newPaths )
    {
    }

    public virtual void UpdateSkip( int type )
    {

    }

    /// <summary>
    /// The locals below are captured by the closure, so they persist across frames as the walk's
    /// state: the point index, whether the entry path is done, and the arrival radius.
    /// </summary>
    public virtual void AutoMove()
    {
        GamePathInfoPos targetPointInfo;
        int pathpointIndex = 0;
        bool isEntered = false;
        float minDis = 0.2f;


        Observable.EveryFixedUpdate()
        .Subscribe( _ =>
        {
            if ( !isEntered )
            {
                targetPointInfo = EnterMapPaths[ pathpointIndex ];
            }
            else
            {
                targetPointInfo = MovePaths[ pathpointIndex ];
            }

            // A worker that has stopped working and is within 0.1 of its path's last point boards
            // the bus and is destroyed. Destroy takes effect at the end of the frame, so the rest
            // of this callback still runs.
            if ( !IsWorking && pathpointIndex == MovePaths.Count - 1 && Vector3.Distance( transform.position , MovePaths[ pathpointIndex ].Pos ) < 0.1f )
            {
                if ( Singlton<WorkerCreatControl>.Instance.MyWorkerBus != null )
                {
                    Singlton<WorkerCreatControl>.Instance.MyWorkerBus.PeopleGetOnBus();
                }

                Destroy( gameObject );
            }

            float dis = Vector3.Distance( transform.position , targetPointInfo.Pos );
            transform.LookAt( targetPointInfo.Pos );
            int selfIndex = WorkerIndexInfo.Index;
            bool isMove = true;
            // minDis is always 0.2, so this check always runs: the worker halts while the worker
            // one index lower is within 0.75, which keeps them queued.
            if ( minDis > 0 )
            {
                int preIndex = selfIndex - 1;
                var preWorker = Singlton<WorkerCreatControl>.Instance.GetWorkerIndexInfo( preIndex );

                if ( preWorker != null )
                {
                    isMove = Vector3.Distance( transform.position , preWorker.transform.position ) > 0.75f;
                }
            }

            if ( isMove )
            {
                // LookAt above turns the worker toward its target, so moving along forward heads
                // straight at it. Inside a fixed update, Time.deltaTime returns the fixed step.
                transform.position += transform.forward * MoveSpeed * Time.deltaTime;
            }

            // Arriving within 0.2 advances the index. After the last entry point the walk switches
            // to MovePaths at 0. At the end of MovePaths it wraps to 0 while working, and
            // otherwise stays on the last point.
            if ( dis < minDis )
            {
                pathpointIndex++;

                if ( !isEntered )
                {
                    if ( pathpointIndex >= EnterMapPaths.Count )
                    {
                        isEntered = true;
                        pathpointIndex = 0;
                    }
                }
                else
                {
                    if ( pathpointIndex >= MovePaths.Count )
                    {
                        if ( IsWorking )
                        {
                            pathpointIndex = 0;
                        }
                        else
                        {
                            pathpointIndex--;
                        }
                    }
                }

                // The pickup check indexes MovePaths with the new index in both phases.
                if ( MovePaths[ pathpointIndex ].IsBrickGetPoint )
                {
                    SetActionState( WorkerActionState.Brick );

                    MoveBricks = GameDataMgr.Simple.Data.WorkerOnceBricks;

                    // Loads this trip's bricks from BrickMgr, requesting the configured carry
                    // count.
                    UsingBrickInfo.Copy( Singlton<BrickMgr>.Instance.GetBrickInfo( MoveBricks ) );

                    int bpIndex = WorkerIndexInfo.BrickPilePointIndex;
                    Singlton<BrickPileMgr>.Instance.BrickPileSub( WorkerIndexInfo.BrickPilePointIndex , bpIndex );
                    // With bricks, the drop spot is computed on the first brick's path and the
                    // worker switches to that path. Without bricks it moves to the next path and
                    // stops working, so it ends at that path's last point and boards the bus.
                    if ( UsingBrickInfo.Count > 0 )
                    {
                        targetPointPos = UnitTrans.ToPosition( UsingBrickInfo[ 0 ].MPosition );
                        brickdispoint = CountMinPoint( targetPointPos , UsingBrickInfo[ 0 ].PathPointIndex );

                        MovePaths = MapDataGet.GetData( mWorkerLevel ).MovePaths( UsingBrickInfo[ 0 ].PathPointIndex );

                        MovingPathIndex = UsingBrickInfo[ 0 ].PathPointIndex;
                        //异形路面
                        Singlton<AirCorridorPathControl>.Instance.HadShowMovePathIndex.Value = UsingBrickInfo[ 0 ].PathPointIndex;
                    }
                    else
                    {
                        //指向顺序路径
                        MovePaths = MapDataGet.GetData( mWorkerLevel ).MovePaths( MovingPathIndex + 1 );
                        IsWorking = false;
                    }
                }
            }
        } )
        .AddTo( this );

        BrickBuildCheck();
    }

    /// <summary>
    /// Obsolete with error set, so any call fails to compile. It would level the child's pitch by
    /// copying only the worker's yaw and roll.
    /// </summary>
    [Obsolete("" , true )]
    protected void ChiTransPeopleAutoRevise()
    {
        chiTransRotation.x = 0;
        chiTransRotation.y = transform.eulerAngles.y;
        chiTransRotation.z = transform.eulerAngles.z;

        childTran.rotation = Quaternion.Euler( chiTransRotation );
    }

    /// <summary>
    /// Runs every late update for the object's lifetime. It does nothing while no bricks are
    /// carried or a scene is loading.
    /// </summary>
    public virtual void BrickBuildCheck()
    {
        Observable.EveryLateUpdate()
        .Subscribe( _ =>
        {
            if ( UsingBrickInfo.Count == 0 )
            {
                return;
            }

            if ( Singlton<MainGame>.Instance.IsLoadingScense )
            {
                return;
            }

            ProfilerSample.BeginSample( "obser.LateUpdate" );


            // Once within BrickMinDis, every carried brick is thrown in the same frame, and the
            // coins for all of them are added in one call. Clearing the list afterwards makes
            // later frames return early.
            if ( Vector3.Distance( transform.position , brickdispoint ) < BrickMinDis )
            {
                int onceBrickCoin = Singlton<GetDataMgr>.Instance.GetBrickCoin();

                SetActionState( WorkerActionState.DiscardBrick );

                for ( int i = 0; i < UsingBrickInfo.Count; i++ )
                {
                    // Declared inside the loop, so each OnComplete callback captures its own brick
                    // info.
                    BrichInfo mbrickinfo = UsingBrickInfo[ i ];
                    Transform mbrick = Singlton<BrickMgr>.Instance.GetBrickObj( mbrickinfo.type ).transform;
                    mbrick.position = transform.position;
                    Vector3 mEnd = UnitTrans.ToPosition( mbrickinfo.MPosition );

                    Vector3 mAddPosition = mEnd + mAddPos;

                    Vector3 mStart = transform.position;
                    // The brick flies linearly from the worker to 1 unit above its target, then
                    // down onto it, eased InSine over BrickFlayTargetTime.
                    Vector3[] mPath = new Vector3[] { mStart , mAddPosition , mEnd };

                    mbrick.DOPath( mPath , Singlton<BrickMgr>.Instance.BrickFlayTargetTime , PathType.Linear , PathMode.Full3D , 10 )
                        .SetEase( Ease.InSine )
                        .OnComplete( () =>
                        {
                            // On landing: a coin popup appears, an effect is attached to the brick
                            // and recycled a second later, and the brick moves under its type's
                            // parent.
                            Singlton<MainGame>.Instance.ShowCoinUIAni( UnitTrans.ToPosition( mbrickinfo.MPosition ) , onceBrickCoin );

                            var meffectInfo = EffectMgr.GetEffect( "effect_zhuanya" );
                            var meffect = meffectInfo.GetEffect();
                            meffect.position = mbrick.position + mEffectOffset;
                            meffect.SetParent( mbrick );

                            Observable.Timer( TimeSpan.FromSeconds( 1 ) ).Subscribe( _1 =>
                            {
                                meffectInfo.RecycleEffect( meffect );
                            } );

                            Singlton<BrickParentMgr>.Instance.SetParent( mbrickinfo.type , mbrick );
                        } );

                    // Scale and rotation are set at once, so the brick already has its final pose
                    // during the flight.
                    mbrick.localScale = UnitTrans.Toscale( mbrickinfo.MScale );
                    mbrick.rotation = UnitTrans.ToQuaternion( mbrickinfo.MQuaternion );
                    Singlton<GameBuildingMgr>.Instance.LogBuildingBrickIndex( mWorkerLevel , mbrickinfo.index );
                    Singlton<GameAutoCombin>.Instance.Add( mbrick.gameObject );
                }

                Singlton<MainGame>.Instance.AddGameCoin( onceBrickCoin * UsingBrickInfo.Count );
                UsingBrickInfo.Clear();
            }

            ProfilerSample.EndSample();
        } )
        .AddTo( this );
    }

    /// <summary>
    /// Returns the spot on a closed path nearest targetPos. It finds the closest path point, picks
    /// the closer of the two segments around it and projects onto that segment; if the foot lands
    /// outside the segment, the path point itself is returned. The path needs at least two points
    /// for the neighbour lookup.
    /// </summary>
    public virtual Vector3 CountMinPoint( Vector3 targetPos , int pathIndex )
    {
        ProfilerSample.BeginSample( "CountMinPoint" );

        Vector3 disPoint;

        List<GamePathInfoPos> paths = MapDataGet.GetData( mWorkerLevel ).MovePaths( pathIndex );

        mList_CountMovePaths.Copy( paths );

        int pointCnts = mList_CountMovePaths.Count;

        minDisPoint = null;

        for ( int i = 0 ; i < pointCnts ; i++ )
        {
            // The strict comparison keeps the first of equally near points.
            if ( minDisPoint == null )
            {
                minDisPoint = mList_CountMovePaths[ i ];
            }
            else
            {
                var item = mList_CountMovePaths[ i ];

                float disPre = Vector3.Distance( minDisPoint.Pos , targetPos );
                float disNow = Vector3.Distance( item.Pos , targetPos );

                if ( disPre > disNow )
                {
                    minDisPoint = item;
                }
            }
        }

        if ( minDisPoint == null )
        {
            IDebug.LogError( "逻辑错误" );
        }
        
        for ( var i = 0 ; i < pointCnts ; i++ )
        {
            if ( mList_CountMovePaths[ i ] == minDisPoint )
            {
                // The path is treated as a loop: the first point's previous neighbour is the last
                // point, and the last point's next is the first.
                if ( i > 0 )
                {
                    if ( i < pointCnts - 1 )
                    {
                        nearpoints[ 0 ] = mList_CountMovePaths[ i - 1 ];
                        nearpoints[ 1 ] = mList_CountMovePaths[ i + 1 ];
                    }
                    else
                    {
                        nearpoints[ 0 ] = mList_CountMovePaths[ i - 1 ];
                        nearpoints[ 1 ] = mList_CountMovePaths[ 0 ];
                    }
                }
                else
                {
                    nearpoints[ 0 ] = mList_CountMovePaths[ pointCnts - 1 ];
                    nearpoints[ 1 ] = mList_CountMovePaths[ i + 1 ];
                }

                break;
            }
        }

        Vector3 point_left = VerticalCenterPoint( nearpoints[ 0 ].Pos , minDisPoint.Pos , targetPos );
        Vector3 point_right = VerticalCenterPoint( nearpoints[ 1 ].Pos , minDisPoint.Pos , targetPos );

        // The neighbour giving the farther foot is replaced by the nearest point, which leaves the
        // segment on the closer side. For example, if the left foot is farther, the segment runs
        // from the nearest point to the right neighbour.
        if ( Vector3.Distance( targetPos , point_left ) > Vector3.Distance( targetPos , point_right ) )
        {
            nearpoints[0] = minDisPoint;
        }
        else
        {
            nearpoints[1] = minDisPoint;
        }

        disPoint = VerticalCenterPoint( nearpoints[0].Pos , nearpoints[1].Pos , targetPos );

        float dis1 = Vector3.Distance(disPoint, nearpoints[0].Pos);
        float dis2 = Vector3.Distance(disPoint, nearpoints[1].Pos);
        // A foot on the segment has end distances that add up to the segment length. A mismatch
        // above 0.2 means it lies past an end, so the nearest path point is used instead.
        if(( Math.Abs(Vector3.Distance( nearpoints[ 0 ].Pos , nearpoints[1].Pos ) - dis2- dis1) > 0.2f ))
        {
            disPoint = minDisPoint.Pos;
        }

        ProfilerSample.EndSample();
        
        return disPoint;
    }

    /// <summary>
    /// Tests acuteness against the longest side: the triangle is acute when the squares of the
    /// other two sides exceed its square. Sides 3, 4, 5 give 25, which is not above 25, so the
    /// result is false. When sides tie for longest, the else branch compares against side3.
    /// </summary>
    private bool IsAcuteAngle(Vector3 a , Vector3 b , Vector3 c )
    {
        float side1 = Vector3.Distance( a , b );
        float side2 = Vector3.Distance( a , c );
        float side3 = Vector3.Distance( b , c );

        if ( side1 > side2 && side1 > side3 )
        {
            return Math.Pow( side2 , 2 ) + Math.Pow( side3 , 2 ) > Math.Pow( side1 , 2 );
        }
        else if ( side2 > side1 && side2 > side3 )
        {
            return Math.Pow( side1 , 2 ) + Math.Pow( side3 , 2 ) > Math.Pow( side2 , 2 );
        }
        else
        { 
            return Math.Pow( side2 , 2 ) + Math.Pow( side1 , 2 ) > Math.Pow( side3 , 2 );
        }
    }

    /// <summary>
    /// Returns the foot of the perpendicular from VerticalUpPoint onto line a–b, found by the law
    /// of cosines. aa is the distance from b to the foot, and scace is the fraction of the way from
    /// a. For a=(0,0,0), b=(4,0,0), P=(1,0,3): sidea²=10, sideb²=18, sideC=4, aa=(16+18−10)/8=3,
    /// scace=0.25, result (1,0,0). A fraction outside 0–1 puts the foot on the line's extension.
    /// sideC is a divisor, so a and b must differ.
    /// </summary>
    private Vector3 VerticalCenterPoint(Vector3 Slider_a , Vector3 Slider_b , Vector3 VerticalUpPoint )
    {
        float sidea = Vector3.Distance( Slider_a , VerticalUpPoint );
        float sideb = Vector3.Distance( Slider_b , VerticalUpPoint );
        float sideC = Vector3.Distance( Slider_a , Slider_b );

        double aa = ( Math.Pow( sideC , 2 ) + Math.Pow( sideb , 2 ) - Math.Pow( sidea , 2 ) ) / ( 2.0f * sideC );
        double scace = ( sideC - aa ) / sideC;

        return Slider_a + ( Slider_b - Slider_a ) * (float)scace;
    }
}
