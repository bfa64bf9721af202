/*
 * Stores the damage results of a battle turn. DamageList holds one DamageListData per attack step,
 * and each of those holds six DamageGroup slots indexed by group number, with values per member
 * addressed by a second index. Writers call the SetDamage family, SetBuff, SetKiller and
 * SetSpEffect with a group index and a member index, and the boost flag scales HP and MP amounts
 * by 1.15 on the way in. Readers then ask whether anything hit, whether a member's buff entry
 * marks it as dead, and the hit result of the skill or item behind the attack. When monsters are
 * removed, later attack steps are packed so that their member indices line up again.
 */
using UnityEngine;
using System.Collections.Generic;

// ダメージ数値保管クラス
//--------------------------------------
namespace BattleSystem
{
    [System.Serializable]
    public class DamageList {
        /// <summary>
        /// One entry per attack step; the attCount and attcnt arguments below index into this list.
        /// </summary>
        public List<DamageListData> member;

        public DamageList()
        {
            this.member = new List<DamageListData>();
        }

        /**************************************************
         * 死亡者をチェック
         * 
         */
        public bool CheckDeadly(int attCount, int no, int gno)
        {
            bool  ret = false;
            // attCount must lie in 0..Count-1, and no and gno must be below the group count and
            // the buff-list count; otherwise the result stays false instead of throwing.
            if ((0 <= attCount && attCount < this.member.Count) && (no < this.member[attCount].damageGroup.Count && gno < this.member[attCount].damageGroup[no].buffList.Count)) {
                // The result is exactly what the member's buff entry reports from its own
                // CheckDeadly.
                if (ret = this.member[attCount].damageGroup[no].buffList[gno].CheckDeadly()) {
                    ret = true;
                }
            }
            return ret;
        }

        /**************************************************
         * ヒットの有無
         * 
         */
        public bool CheckHit()
        {
            // Scans every group of every attack step. Any hitSwitch value above -1 counts as a
            // hit, so an empty list or values that are all -1 give false.
            for (int i = 0; i < member.Count; i++) {
                for (int j = 0; j < member[i].damageGroup.Count; j++) {
                    for (int k = 0; k < member[i].damageGroup[j].hitSwitch.Count; k++) {
                        if (member[i].damageGroup[j].hitSwitch[k] > -1) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /**************************************************
         * 削除されたモンスター分を詰める
         * 
         */
        public void DelDamageMonster(int attcnt, int no, List<bool> delflg)
        {
            // Only attack steps after attcnt are adjusted; the current step and earlier steps keep
            // their layout.
            for (int i = attcnt + 1; i < this.member.Count; i++)
            {
                // Flags are walked from the last member index down to the first, so packing at a
                // higher slot is finished before any lower flagged slot is handled.
                for (int no2 = delflg.Count - 1; 0 <= no2; no2--)
                {
                    // A flagged member is packed only when a following slot exists in group no's
                    // damage list. With 4 damage entries, a flag at index 3 is skipped because 4
                    // is not below 4.
                    if (delflg[no2] && no2 + 1 < this.member[i].damageGroup[no].damage.Count)
                    {
                        // no2 is passed as the destination and no2 + 1 as the start, within group
                        // no of that later attack step.
                        this.member[i].PackOver(no, no2, no2 + 1);
                    }
                }
            }
        }
    }
    /**************************************************
     * クラス
     * 
     */
    [System.Serializable]
    public class DamageListData {
        public int side;
        public List<DamageGroup> damageGroup;
        public bool boost;
        public CommandCategory category;

        public DamageListData()
        {
            // side starts at -1 until a caller sets it. The six groups are created up front so
            // that group indices 0 to 5 can be written without growing the list.
            this.side = -1;
            this.damageGroup = new List<DamageGroup>();

            for(int i = 0; i < 0x06; i++){
                this.damageGroup.Add(new DamageGroup());
            }
            this.boost = false;
            this.category = new CommandCategory();
        }

        /**************************************************
         * ブースト
         * 
         */
        public bool OnBoost()
        {
            // Sets boost and returns the assigned value, so the result is always true.
            return (this.boost = true);
        }

        /**************************************************
         * カテゴリ設定
         * 
         */
        public void SetCategory(CommandCategory cc)
        {
            // Copies type and id into this entry's own category object instead of keeping a
            // reference to cc.
            this.category.type = cc.type;
            this.category.id = cc.id;
        }
        /**************************************************
         * 命中率
         * 
         */
        public int CheckHit(int no, int gno)
        {
            ItemDataSet it = null;
            int ret = -1;
            SkillDataSet ds = null;
            // Skill commands find the skill by category id. For any other category type the id is
            // used as an item index, and only an Emblem item yields a skill, through its article
            // effect id.
            if (this.category.type == (int)eCommand.Skill) {

                //---スキルリストより存在チェック
                ds = gameDatas.Instance.userData.SkillData.Find(a => (a.id == this.category.id));
            } else {

                //---アイテムリストより存在チェック
                if ((it = gameDatas.Instance.userData.userItem.Find(a => (a.index == this.category.id))) != null) {

                    //---使うのは「エンブレムとレアジェム」
                    if (it.type == (int)eItem.Emblem) {

                        //---該当スキルリストから対象取得
                        ds = gameDatas.Instance.userData.SkillData.Find(a => (a.id == it.article.effect));
                    }
                }
            }
            //---スキル存在有り、防御・奮戦は除外
            if (ds != null && ds.type != (int)eSkill.G_Defense && ds.type != (int)eSkill.G_Scold) {
                // Reached only with a skill that is neither G_Defense nor G_Scold. If no is
                // outside the group list the result stays -1; otherwise the group's hit switch for
                // gno decides.
                if (no < this.damageGroup.Count) {
                    ret = this.damageGroup[no].CheckHitSwitch(gno);
                }
            } else {
                // No skill was found, or the skill is G_Defense or G_Scold: the attack counts as a
                // hit (1) without consulting any group.
                ret = 1;
            }
            return ret;
        }

        /**************************************************
         * ダメージで保管
         * 
         */
        public void SetDamage(int no, int gno, BtlDmgList bdl, bool criflg, bool resist, bool block, bool abnormal)
        {
            // A boosted entry scales every amount taken from bdl by 1.15 and truncates toward
            // zero. An hpAT of 99 becomes (int)113.85, which is 113.
            var adj = (this.boost) ? 1.15f : 1.0f;
            if (bdl != null) {
                // HP attack wins over HP recovery: a recovery value is stored only when CheckHPAT
                // is not positive, and both go through the same SetDamage call.
                if (bdl.CheckHPAT() > 0) {
                    this.damageGroup[no].SetDamage(gno, (int)(bdl.hpAT.val * adj), criflg, resist, block, abnormal);
                } else if (bdl.CheckHPRE() > 0) {
                    this.damageGroup[no].SetDamage(gno, (int)(bdl.hpRE.val * adj), criflg, resist, block, abnormal);
                }

                // MP follows the same attack-over-recovery rule, independently of the HP branch.
                if (bdl.CheckMPAT() > 0) {
                    this.damageGroup[no].SetDamageMP(gno, (int)(bdl.mpAT.val * adj), criflg, resist, block);
                } else if (bdl.CheckMPRE() > 0) {
                    this.damageGroup[no].SetDamageMP(gno, (int)(bdl.mpRE.val * adj), criflg, resist, block);
                }
                // AD attack is written on its own and has no recovery counterpart.
                if (bdl.CheckADAT() > 0) {
                    this.damageGroup[no].SetDamageAD(gno, (int)(bdl.adAT.val * adj));
                }
            }
        }

        /**************************************************
         * ダメージで保管
         * 
         */
        public int SetDamage(int no, int gno, int dmg, bool criflg, bool resist, bool block, bool abnormal)
        {
            // Applies the same 1.15 boost as the list overload. The return value is read back from
            // the group after storing, so it reflects what the group actually kept.
            if (boost) {
                this.damageGroup[no].SetDamage(gno, (int)(dmg * 1.15f), criflg, resist, block, abnormal);
            } else {
                this.damageGroup[no].SetDamage(gno, dmg, criflg, resist, block, abnormal);
            }

            return this.damageGroup[no].damage[gno];
        }

        /**************************************************
         * MPダメージで保管
         * 
         */
        public int SetDamageMP(int no, int gno, int dmg, bool criflg, bool resist, bool block)
        {
            if (this.boost) {
                this.damageGroup[no].SetDamageMP(gno, (int)(dmg * 1.15f), criflg, resist, block);
            } else {
                this.damageGroup[no].SetDamageMP(gno, dmg, criflg, resist, block);
            }

            return this.damageGroup[no].damageMP[gno];
        }

        /**************************************************
         * ADダメージで保管
         * 
         */
        public int SetDamageAD(int no, int gno, int dmg)
        {
            // Unlike the HP and MP overloads, this path applies no boost.
            this.damageGroup[no].SetDamageAD(gno, dmg);
            return this.damageGroup[no].damageAD[gno];
        }
        /**************************************************
         * その他で保管
         * 
         */
        public int SetDamageOther(int no, int gno, string oth, bool hitflg)
        {
            return this.damageGroup[no].SetDamageOther(gno, oth, hitflg);
        }

        /**************************************************
         * バッファをセット
         * 
         */
        public void SetBuff(int no, int gno, Buff bf)
        {
            this.damageGroup[no].SetBuff(gno, bf);
        }

        /**************************************************
         * KillerBonusをセット
         * 
         */
        public void SetKiller(int no, int gno, int num)
        {
            this.damageGroup[no].SetKiller(gno, num);
        }

        /**************************************************
         * Spエフェクトをセット
         * 
         */
        public void SetSpEffect(int no, int gno, int sp)
        {
            this.damageGroup[no].SetSpEffect(gno, sp);
        }

        /**************************************************
         * 配列の一つ移動
         * 
         */
        public void PackOver(int gno, int dist, int stt)
        {
            // Group indices past the end of the group list are ignored without error.
            if (gno < this.damageGroup.Count)
            {
                this.damageGroup[gno].PackOver(dist, stt);
            }
        }

        /**************************************************
         * 死亡者をチェック
         * 
         */
        public bool CheckDeadly(int no, int gno)
        {
            bool  ret = false;
            // Same lookup as DamageList.CheckDeadly without the attack-step level; out-of-range
            // indices return false.
            if (no < this.damageGroup.Count && gno < this.damageGroup[no].buffList.Count)
            {
                if (ret = this.damageGroup[no].buffList[gno].CheckDeadly())
                {
                    ret = true;
                }
            }
            return ret;
        }
    }
}
//--------------------------------------
