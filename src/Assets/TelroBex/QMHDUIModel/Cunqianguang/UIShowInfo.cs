/*
 * One UI row for a withdrawal amount, Value. UpdateData recounts from the saved slots: Remains is
 * the number of open slots, WithdrawKey is the first open slot's key, and Index is the 1-based
 * number of the next slot. For example, 3 slots with 1 done give Remains 2 and Index 2. With all
 * done, the key is null and Index is Max + 1.
 */
using System;
using UnityEngine;
namespace Assets.TelroBex.QMHDUIModel.Cunqianguang
{
    public class UIShowInfo
    {
        public int Index { get; private set; }
        public float Value;
        public int Remains;
        public string WithdrawKey { get; private set; }

        /// <summary>
        /// Slot count for this amount. It keeps its earlier value if the amount is not found.
        /// </summary>
        private int Max;

        public void UpdateData()
        {
            var mDic = CunqianguanData.GetData.Dic_value_whthdrawInfo;
            Remains = 0;
            WithdrawKey = null;
            foreach (var item in mDic)
            {
                if (item.Key == this.Value)
                {
                    Max = item.Value.Count;
                    foreach (var nItem in item.Value)
                    {
                        if (nItem.IsComplete == false)
                        {
                            Remains++;
                            if (WithdrawKey == null)
                                this.WithdrawKey = nItem.Key;
                        }
                    }
                }
            }
            this.Index = Max - Remains + 1;
        }
    }
}
