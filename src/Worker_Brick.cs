/*
 * Worker subclass that overrides six Worker methods with empty bodies, so calls to them on this
 * type do nothing.
 */
using System;
using UnityEngine;
public class Worker_Brick : Worker
{
    public override void CheckIsDiscardBrick(Action<bool> isDiscardBrick)
    {
    }

    public override void Init()
    {
    }

    public override void SetActionState(WorkerActionState state)
    {
    }

    public override void SetEnterMapPaths(Vector3[] paths)
    {
    }

    public override void UpdateMovePaths(Vector3[] newPaths)
    {
    }

    public override void UpdateSkip(int type)
    {
    }
}
