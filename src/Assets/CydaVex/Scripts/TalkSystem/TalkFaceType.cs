/*
 * An enum with no named members, so only casts give it values; its default is 0.
 */
namespace Assets.CydaVex.Scripts.TalkSystem
{
    public enum TalkFaceType
    {
    }
}
