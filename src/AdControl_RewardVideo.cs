/*
 * Holds delegate slots for reward-video events: show, close, completion, and errors that carry a
 * code and a message.
 */
using UnityEngine;

public class AdControl_RewardVideo
{
    public delegate void Callback();
    public delegate void Callback_Info(int errorcode,string msg);

    public Callback OnAdShow;
    public Callback OnAdClose;
    public Callback OnVideoComplete;
    public Callback_Info OnVIdeoError;
}
