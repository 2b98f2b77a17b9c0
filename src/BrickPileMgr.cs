/*
 * Keeps one BrickPile per point index and routes calls to it by index. The constructor builds
 * piles 1 to 4 with only pile 1 left visible. It then subscribes to a material property, so
 * SetPileBrickMaterial reaches every pile through UpdateBrickMaterial.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class BrickPileMgr : Singlton<BrickPileMgr>
{
    private Dictionary<int, BrickPile> mDic_pile = new Dictionary<int, BrickPile>(4);

    private ReactiveProperty<Material> mBrickMaterial = new ReactiveProperty<Material>();
    public BrickPileMgr()
    {
        var b1 = new BrickPile(1);
        var b2 = new BrickPile(2);
        var b3 = new BrickPile(3);
        var b4 = new BrickPile(4);
        b2.Hide();
        b3.Hide();
        b4.Hide();
        mDic_pile.Add(1, b1);
        mDic_pile.Add(2, b2);
        mDic_pile.Add(3, b3);
        mDic_pile.Add(4, b4);

        ColorAutoFit();
    }

    public void Init()
    {

    }

    /// <summary>
    /// 货堆减少砖块
    /// </summary>
    /// <param name="pileIndex"> 货堆编号</param>
    /// <param name="bricks">减少数量 为零时不做操作</param>
    public void BrickPileSub(int pileIndex, int bricks = 1)
    {
        if (bricks == 0)
        {
            return;
        }
        // An unknown index gets a new pile on demand; it stays visible, because only the
        // constructor hides piles.
        var pile = mDic_pile.TryGet(pileIndex);
        if (pile == null)
        {
            pile = new BrickPile(pileIndex);
            mDic_pile.Add(pileIndex, pile);
        }
        pile.Sub(bricks);
    }

    public void ShowBrickPile(int index)
    {
        var pile = mDic_pile.TryGet(index);
        if (pile == null)
        {
            return;
        }
        pile.Show();
    }
    public void HideBrickPile(int index)
    {
        var pile = mDic_pile.TryGet(index);
        if (pile == null)
        {
            return;
        }
        pile.Hide();
    }
    public void HideAllBrickPile()
    {
        foreach (var item in mDic_pile)
        {
            item.Value.Hide();
        }
    }

    public void SetPileBrickMaterial(Material m)
    {
        if(m==null)
        {
            return;
        }
        // Setting the same material again raises no change, so piles are not updated twice for it.
        mBrickMaterial.Value = m;
    }

    public void ColorAutoFit()
    {
        mBrickMaterial.Subscribe(value =>
        {
            // Skips the initial null the property emits on subscribe.
            if (value == null)
            {
                return;
            }
            foreach (var item in mDic_pile)
            {
                // Piles still in their five-second cooldown ignore the new material.
                item.Value.UpdateBrickMaterial(value);
            }
        });
    }

    public void ResetPilePos(int pileindex)
    {
        var pile = mDic_pile.TryGet(pileindex);
        if(pile!=null)
        {
            pile.CheckPos();
        }
    }


}
