/*
 * Collects one action's results for 14 target slots, each indexed by gno: HP, MP and AD amounts, a
 * buff, a killer number, a special effect and a hitSwitch flag word. hitSwitch is -1 for an
 * untouched slot. Most setters first turn -1 into 0 and then OR in bits: 1 HP damage, 2 MP damage,
 * 4 buff, 8 critical, 16 miss, 32 resist, 64 block. SetDamageOther and SetMiss(…, false) instead
 * overwrite the word with 256, 512 or 16. Amounts accumulate across calls until ClearDamageBuff or
 * Clear resets the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace BattleSystem
{
    [System.Serializable]
    public class DamageGroup
    {
        /// <summary>
        /// Fills all seven lists with 14 entries each, so valid gno values are 0 to 13.
        /// </summary>
        public DamageGroup()
        {
            this.hitSwitch = new List<int>();
            this.damage = new List<int>();
            this.damageAD = new List<int>();
            this.damageMP = new List<int>();
            this.buffList = new List<Buff>();
            this.killer = new List<int>();
            this.spEffect = new List<int>();

            for(int i = 0; i < 14; i++)
            {
                this.hitSwitch.Add(-1);
                this.damage.Add(0);
                this.damageMP.Add(0);
                this.damageAD.Add(0);
                this.buffList.Add(new Buff());
                this.killer.Add(0);
                this.spEffect.Add(0);
            }
        }

        /// <summary>
        /// クリティカルフラグを立てる
        /// </summary>

        public void SetCritical(int gno)
        {
            // The -1 check is needed because -1 | 8 would stay -1; converting to 0 first lets the
            // bit register on an untouched slot.
            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            this.hitSwitch[gno] |= 8;
        }

        /// <summary>
        /// 耐性フラグを立てる
        /// </summary>

        public void SetResist(int gno)
        {
            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            this.hitSwitch[gno] |= 32;
        }

        /// <summary>
        /// 防御フラグを立てる
        /// </summary>

        public void SetBlock(int gno)
        {
            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            this.hitSwitch[gno] |= 64;
        }

        /// <summary>
        /// ミスフラグを立てる
        /// </summary>

        public void SetMiss(int gno,bool set)
        {
            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            // set = true adds the miss bit to the existing flags; set = false replaces all flags
            // with exactly 16.
            if(set)
                this.hitSwitch[gno] |= 16;
            else
                this.hitSwitch[gno] = 16;
        }

        /// <summary>
        /// ダメージをセット
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="hpval">ＨＰ</param>
        /// <param name="criflg">クリティカルフラグ</param>
        /// <param name="resist">耐性フラグ</param>

        public void SetDamage(int gno, int hpval, bool criflg, bool resist,bool block,bool abnormal)
        {
            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            // An abnormal hit adds no damage and leaves only the miss flag.
            if (!abnormal)
            {
                this.hitSwitch[gno] |= 1;//ダメージフラグを立てる

                // Damage adds up over calls, and the critical and miss tests use the running
                // total: hits of 5 then 0 with criflg still mark critical, while two hits of 0
                // mark a miss.
                this.damage[gno] += hpval;

                if (!resist && !block)//耐性フラグ
                {
                    if (this.damage[gno] != 0 && criflg)//クリティカルフラグ
                        SetCritical(gno);
                    else if (this.damage[gno] == 0)
                        SetMiss(gno, true);
                }
                else
                {
                    // Block takes precedence over resist when both are passed, and neither path
                    // adds the critical or miss bit.
                    if (block)
                        SetBlock(gno);
                    else
                        SetResist(gno);
                }
            }
            else
                SetMiss(gno, false);
        }

        /// <summary>
        /// ＭＰをセット
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="mpval">ＭＰ</param>
        /// <param name="criflg">クリティカルフラグ</param>
        /// <param name="resist">耐性フラグ</param>

        public void SetDamageMP(int gno, int mpval, bool criflg, bool resist,bool block)
        {
            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            // The MP flag is set even when mpval is 0, in which case the miss bit may follow.
            this.hitSwitch[gno] |= 2;//MPフラグを立てる

            this.damageMP[gno] += mpval;

            if (!resist && !block)//耐性フラグ
            {
                // Same critical and miss rules as SetDamage, applied to the running MP total.
                if (this.damageMP[gno] != 0 && criflg)//クリティカルフラグ
                    this.hitSwitch[gno] |= 8;
                else if (this.damageMP[gno] == 0)
                    SetMiss(gno, true);
            }
            else
            {
                if (block)
                    SetBlock(gno);
                else
                    SetResist(gno);
            }
        }

        /// <summary>
        /// ＡＤをセット
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="adval">ＡＤ</param>

        public void SetDamageAD(int gno, int adval)
        {
            // Adds to the AD total without touching hitSwitch, so AD alone does not make CheckHit
            // true.
            this.damageAD[gno] += adval;
        }

        /// <summary>
        /// バフをセットする
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="bf">バフ</param>

        public void SetBuff(int gno, Buff bf)
        {
            // Passes bf to the slot's existing Buff through Set instead of replacing the list
            // entry.
            this.buffList[gno].Set(bf);

            if (this.hitSwitch[gno] == -1)
                this.hitSwitch[gno] = 0;

            this.hitSwitch[gno] |= 4; //Buffフラグを立てる
        }

        /// <summary>
        /// ダメージとＢＵＦＦをまとめてセットする
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="hpval">HP</param>
        /// <param name="criflg">クリティカルフラグ</param>
        /// <param name="bf">バフ構造体</param>

        public void SetDamageBuff(int gno, int hpval, bool criflg, Buff bf, bool resist,bool block,bool abnormal)
        {
            SetDamage(gno, hpval, criflg, resist, block,abnormal);
            SetBuff(gno, bf);
        }

        /// <summary>
        /// ＭＰダメージとＢＵＦＦをまとめてセットする
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="mpval">MP</param>
        /// <param name="criflg">クリティカルフラグ</param>
        /// <param name="bf">バフ構造体</param>

        public void SetDamageMPBuff(int gno, int mpval, bool criflg, Buff bf, bool resist,bool block)
        {
            SetDamageMP(gno, mpval, criflg, resist, block);
            SetBuff(gno, bf);
        }

        /// <summary>
        /// 全部セット
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="hpval">ＨＰ</param>
        /// <param name="adval">ＡＤ</param>
        /// <param name="mpval">ＭＰ</param>
        /// <param name="criflg">クリティカルフラグ</param>
        /// <param name="bf">バフ構造体</param>
        /// <param name="resist">耐性フラグ</param>
        /// <param name="block">防御フラグ</param>

        public void SetDamageALL(int gno, int hpval, int adval, int mpval, bool criflg, Buff bf, bool resist,bool block,bool abnormal)
        {
            // HP runs before MP, so with abnormal set, the miss-only word from SetDamage then
            // gains the MP bit, any MP critical, miss, block or resist bits, and the buff bit.
            SetDamage(gno, hpval, criflg, resist, block,abnormal);
            SetDamageMP(gno, mpval, criflg, resist, block);
            SetDamageAD(gno, adval);
            SetBuff(gno, bf);
        }

        /// <summary>
        /// 回避フラグを立てる
        /// </summary>
        /// <param name="gno">メンバー番号</param>
        /// <param name="oth">OT</param>
        /// <param name="hitflg">命中フラグ</param>

        public int SetDamageOther(int gno, string oth, bool hitflg)
        {
            // OT009 overwrites the flags with 256, and OT011 or OT012 with 512; any other code
            // leaves them unchanged.
            switch (oth)
            {
                case "OT009":
                    this.hitSwitch[gno] = 256; break;
                case "OT011":
                case "OT012":
                    this.hitSwitch[gno] = 512; break;
            }

            // A failed hit ORs in the miss bit, but on an untouched slot with an unlisted code, -1
            // | 16 stays -1; the resulting word is returned.
            this.hitSwitch[gno] = !hitflg ? (this.hitSwitch[gno] | 16) : this.hitSwitch[gno];
            return this.hitSwitch[gno];
        }

        /// <summary>
        /// キラー種族をセットする
        /// </summary>

        public void SetKiller(int gno,int number)
        {
            this.killer[gno] = number;
        }

        /// <summary>
        /// 特殊効果をセットする
        /// </summary>

        public void SetSpEffect(int gno,int sp)
        {
            this.spEffect[gno] = sp;
        }
        /// <summary>
        /// DamageBuffのクリア
        /// </summary>
        /// <param name="gno">メンバー番号</param>

        public void ClearDamageBuff(int gno)
        {
            // Returns the slot to the untouched state that CheckHit reports as not hit.
            this.damage[gno] = 0;
            this.damageMP[gno] = 0;
            this.hitSwitch[gno] = -1;
            this.buffList[gno].Clear();
            this.killer[gno] = 0;
            this.spEffect[gno] = 0;
        }

        /// <summary>
        /// 前詰めにする
        /// </summary>

        public void PackOver(int dist, int stt)
        {
            // Shifts slots from stt down to dist, and the loop stops before the last slot. With
            // dist 2 and stt 3, slots 3..12 are copied into 2..11 and slot 12 is cleared, leaving
            // slot 13 as it was. With stt 13 only slot dist is cleared; stt 14 or more does
            // nothing.
            if (stt < this.damage.Count) 
            {
                int s = stt;
                int d = dist;

                while (s < this.damage.Count - 1) 
                {
                    this.hitSwitch[d] = this.hitSwitch[s];
                    this.damage[d] = this.damage[s];
                    this.damageMP[d] = this.damageMP[s];
                    // Buffs are moved through Set into the existing Buff objects, so the list
                    // entries themselves are never reassigned.
                    this.buffList[d].Set(this.buffList[s]);
                    this.killer[d] = this.killer[s];
                    this.spEffect[d] = this.spEffect[s];
                    s++;
                    d++;
                }

                ClearDamageBuff(d);
            }
        }
        /// <summary>
        /// ヒットしているか
        /// </summary>

        public bool CheckHit(int gno)
        {
            // Any flag, even a lone miss, counts as a hit; only the untouched -1 does not.
            return !(this.hitSwitch[gno] == -1);
        }

        /// <summary>
        /// ヒットスイッチをチェックする
        /// </summary>

        public int CheckHitSwitch(int gno)
        {
            return this.hitSwitch[gno];
        }

        /// <summary>
        /// 全クリア
        /// </summary>

        public void Clear()
        {
            // Resets every slot to the same fields and values as ClearDamageBuff.
            for (int i = 0; i < 14; i++)
            {
                this.hitSwitch[i] = -1;
                this.damage[i] = 0;
                this.damageMP[i] = 0;
                this.buffList[i].Clear();
                this.killer[i] = 0;
                this.spEffect[i] = 0;
            }
        }

        /// <summary>
        /// Public lists serialized with the class; after construction each holds 14 entries indexed
        /// by gno.
        /// </summary>
        public List<int> hitSwitch;
        public List<int> damage;
        public List<int> damageMP;
        public List<int> damageAD;
        public List<Buff> buffList;
        public List<int> killer;
        public List<int> spEffect;
    }
}
