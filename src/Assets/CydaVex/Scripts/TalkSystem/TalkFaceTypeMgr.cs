/*
 * Declares an empty class in the talk-system namespace.
 */
using UnityEngine;

namespace Assets.CydaVex.Scripts.TalkSystem
{
    public class TalkFaceTypeMgr
    {
      
    }
}
