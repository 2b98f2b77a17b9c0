/// <summary>
/// 工人搬砖的动作状态
/// </summary>
public enum WorkerActionState
{
    Null,
    Brick,
    DiscardBrick
}
