/*
 * Picks avatar sprites from Resources under "Avatar/<number>", with numbers from 1 to 20 because
 * Random.Range's integer upper bound is exclusive. A dictionary lookup comes first and loading is
 * the fallback. GetAvatarOnID falls back to a random avatar when no sprite exists for the id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class RandomAvatar
{
    static Dictionary<int, Sprite> mDic_int_sprite = new Dictionary<int, Sprite>(50);
    public static Sprite GetRandomAvatar()
    {
        int headID = Random.Range(1, 21);
        var sp = mDic_int_sprite.TryGet(headID);
        if (sp == null)
        {
            sp = Resources.Load<Sprite>("Avatar/" + headID);
        }
        return sp;
    }

    public static Sprite GetAvatarOnID(int id)
    {
        var sp = mDic_int_sprite.TryGet(id);
        if (sp == null)
        {
            sp = Resources.Load<Sprite>("Avatar/" + id);
            if (sp == null)
            {
                sp = RandomAvatar.GetRandomAvatar();
            }
        }
        return sp;
    }


    public static int GetAvatarID()
    {
        return Random.Range(1, 21);
    }
}
