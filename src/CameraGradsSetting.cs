/*
 * Supplies camera distance bounds per level through a lazily built CamerGrads table. The first
 * read of ICamerGrads creates the table and fills levels 1 to 31, all with a minimum of 70 and a
 * maximum cycling 100, 150, 175 in blocks of five levels, the last block holding six.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraGradsSetting 
{

    static ICamerGrads mIcamerGrads;
    public static ICamerGrads ICamerGrads
    {
        get
        {
            if (mIcamerGrads == null)
            {
                // The field is set before InitDefaultData runs, because that method reads this
                // property and would otherwise recurse into creating the table again.
                mIcamerGrads = new CamerGrads();
                InitDefaultData();
            }
            return mIcamerGrads;
        }
    }


    static void InitDefaultData()
    {
        for (int i = 0; i <= 30; i++)
        {
            int mLevel = i + 1;
            // e.g. level 12 has i = 11 and gets 70 to 175.
            if (i < 5)
            {
                ICamerGrads.SetGradsData(mLevel, 70, 100);
            }
            else if (i < 10)
            {
                ICamerGrads.SetGradsData(mLevel, 70, 150);
            }
            else if (i < 15)
            {
                ICamerGrads.SetGradsData(mLevel, 70, 175);
            }
            else if (i < 20)
            {
                ICamerGrads.SetGradsData(mLevel, 70, 100);
            }
            else if (i < 25)
            {
                ICamerGrads.SetGradsData(mLevel, 70, 150);
            }
            else
            {
                ICamerGrads.SetGradsData(mLevel, 70, 175);
            }
        }
    }
}


public class CamerGradsInfo
{
  public float Min; 
  public float Max;
   
    public CamerGradsInfo(float min, float max)
    {
        Min=min;
        Max = max;
    }

    public void Reset(float min,float max)
    {
        Min = min;
        Max = max;
    }

}

public class CamerGrads : ICamerGrads
{

    private Dictionary<int, CamerGradsInfo> mDIc = new Dictionary<int, CamerGradsInfo>();

    public CamerGradsInfo CameraGrads(int level)
    {
        CamerGradsInfo gradsInfo;
        mDIc.TryGetValue(level,out gradsInfo);
        return gradsInfo;
    }

    public void SetGradsData(int level,float min,float max)
    {
        if (mDIc.ContainsKey(level))
        {
            // Existing entries are updated in place, so objects already returned by CameraGrads
            // see the new bounds.
            mDIc[level].Reset(min, max);
        }
        else
        {
            mDIc.Add(level, new CamerGradsInfo(min, max));
        }
    }
}
