/*
 * Applies a skill used on the dungeon map to a list of targets and returns three ints per target.
 * When the skill has effect OT005, it boosts random encounters on the current floor and leaves the
 * characters unchanged. Otherwise it revives where allowed, then adds HP and MP amounts.
 * Per-target amounts come from CalcPowRepair, which feeds caster and target into the BattleCalc
 * found on DungeonControl. MapSkill stores that BattleCalc in bc before CalcPowRepair reads it.
 */
using UnityEngine;
using System.Collections.Generic;


public class DungeonSkill 
{
	private GameObject dCD;
	private BattleSystem.BattleCalc bc;

	public List<int> MapSkill( CharaDataSet fromChara, List<CharaDataSet> toChara, SkillDataSet useSkill  )
	{
		// Result has toChara.Count triples in target order: a revive-skill flag, the HP amount and
		// the MP amount. Two targets give six entries.
		List<int> mapSkillA = new List<int>();
		int calcRepair = 0;// 回復計算フラグ
		List<int> powRepair = new List<int>(){0, 0};
		List<int> calcDamage = new List<int>(){0, 0};
		bool bothRe = false;

		List<int> reviveArr = new List<int>();
		List<bool> deadCheckArr = new List<bool>();

		// 蘇生と復活以外は全体対象としてはいけない!!!
		if (useSkill.effect.Find(ef => ef.id == "OT005")!=null){
			// Only the encounter boost changes here. The first slot of each triple is 2, setting
			// it apart from the 0 or 1 the other branch writes.
			gameDatas.Instance.userData.GameData.quests.SetRndEncBoost( gameDatas.Instance.userData.GameData.floorNo );
			for (int i=0;i<toChara.Count;i++){
				
				mapSkillA.Add(2);
				mapSkillA.Add(1);
				mapSkillA.Add(1);
			}
		}else{
			//両方回復スキル
			if (useSkill.effect.Find(ef => ef.id == "BU009")!=null){
				// For BU009 the amounts come from the skill alone and are reused for every target.
				// RE001 fills the HP slot and RE004 fills the MP slot.
				bothRe=true;
				powRepair[0] = useSkill.CheckEffect("RE001") ? useSkill.CalPowRepair() : 0;	// 回復サブコマンド
				powRepair[1] = useSkill.CheckEffect("RE004") ? useSkill.CalPowRepair() : 0;	// 回復サブコマンド
			}
			
			// Unity's GameObject.Find returns null when no object has this name, and the next line
			// would then throw.
			dCD = GameObject.Find("DungeonControl");
			bc = dCD.GetComponent<BattleSystem.BattleCalc>();
			bc.Init2();
			for( int i = 0; i < toChara.Count; i++ ){
				reviveArr.Add(0);
				deadCheckArr.Add(false);
			}

			//蘇生フラグ
			if (useSkill.CheckEffect("RE002") ){
				// RE002 is checked first, so a skill carrying both gets 1. With 1 a dead target is
				// revived only if sp.now > 0; with 2 always.
				calcRepair = 1;
			}else if (useSkill.CheckEffect("RE003")){
				calcRepair=2;
			}

			//蘇生処理
			if(calcRepair > 0){
				for( int i = 0; i < toChara.Count; i++ ){
					//蘇生の場合は、戦闘不能にならないから、便宜上、戦闘不能判定に突っ込んでおく
					if( toChara[ i ].Death ){
						//生死問わず蘇生の場合または、MPが1以上
						if( calcRepair == 2 || toChara[ i ].sp.now > 0){
							toChara[ i ].status.hp.SetNow( 1 );
							reviveArr[ i ] = 1;
						}else{
							deadCheckArr[ i ] = true;
						}
					}
				}
			}else{
				for( int i = 0; i < toChara.Count; i++ ){
					if( toChara[ i ].Death ){
						deadCheckArr[ i ] = true;
					}
				}
			}
			
			for( int i = 0; i < toChara.Count; i++ ){
				if( !deadCheckArr[ i ] ){ // 戦闘不能？
					if (!bothRe){								//計算済みのときはそのまま
						powRepair = CalcPowRepair(useSkill, fromChara, toChara[i]);
					}
					if( toChara[ i ].status.hp.CheckMax() ){
						calcDamage[ 0 ] = 0;
					}else{
						if( reviveArr[ i ] > 0 ){
							// A revived target drops from 1 HP back to 0 before the add. With
							// powRepair[0] = 30 it ends at 30; with 0 it gets reviveArr's 1 back.
							toChara[ i ].status.hp.SetNow( 0 ); // 戦闘による回復値を先に計算してるのでHP0からの回復開始 MHPを超えない限度
						}
						if( powRepair[0] > 0 ){	//回復スキル参照
							calcDamage[ 0 ] = powRepair[0];
						}else{
							calcDamage[ 0 ] = reviveArr[ i ];
						}
					}
					
					if( toChara[ i ].status.mp.CheckMax() ){
						calcDamage[ 1 ] = 0;
					}else{
						calcDamage[ 1 ] = powRepair[1];
					}
					toChara[ i ].status.hp.Add( calcDamage[ 0 ] );
					toChara[ i ].status.mp.Add( calcDamage[ 1 ] );
				}else{
					calcDamage[ 0 ] = 0;
					calcDamage[ 1 ] = 0;
				}
				// The flag reflects the skill, not whether this target was revived. The two
				// amounts are the requested ones.
				mapSkillA.Add( calcRepair != 0 ? 1 : 0 );
				mapSkillA.Add( calcDamage[ 0 ] );
				mapSkillA.Add ( calcDamage[ 1 ] );
			}
		}

		return mapSkillA;
	}

	// スキルによる回復量を計算
	private List<int> CalcPowRepair( SkillDataSet sd, CharaDataSet cd, CharaDataSet cd2 )
	{
		List<int> damage = new List<int>(){0, 0};
		CommandInput cmd = new CommandInput();			// コマンド格納
		// FindIndex gives -1 when the id is not in the party.
		cmd.attackNo = gameDatas.Instance.userData.PlayerPartyData.member.FindIndex( a => a == cd.id );
		cmd.targetNo = gameDatas.Instance.userData.PlayerPartyData.member.FindIndex( a => a == cd2.id );
		cmd.category.type = 0;
		cmd.category.id = sd.id;
		cmd.pattern = 10;
		
		cd.SetAllStatus();
		cd2.SetAllStatus();
		bc.att = cd.status;			// 攻撃者ステ情報格納
		bc.def = cd2.status;			// 防御者ステ情報格納
		bc.attBuf = cd.buff;			// 攻撃者バフ情報格納
		bc.attDeb = cd.debuff;			// 攻撃者デバフ情報格納
		bc.attRes = cd.resist;			// 攻撃者耐性情報格納
		bc.defBuf = cd2.buff;			// 防御者バフ情報格納
		bc.defDeb = cd2.debuff;		// 防御者デバフ情報格納
		bc.defRes = cd2.resist;		// 防御者耐性情報格納
		bc.wkpdat = cd2;				// 防御者のデータ群格納
		bc.attid = cd.id;				// 攻撃者のID
		bc.defid = cd2.id;				// 防御者のID
		bc.attTribe = -1;				// 攻撃者の種族
		bc.defTribe = -1;				// 防御者の種族
		bc.attSize = -1;				// 攻撃者の大きさ
		bc.defSize = -1;				// 防御者の大きさ
		bc.pdat = cd;					// 攻撃者のキャラ情報
		bc.pdat2 = cd2;				// 防御者のキャラ情報
		bc.attCmd = cmd;
		
		bc.SearchSkill( cmd );			// 使用スキルデータ計算/スキルデータ格納
		bc.CalCorrect();				// 攻撃者/防御者の適正計算
		
		bc.attPasSkiEff.Clear ();
		bc.defPasSkiEff.Clear ();
		bc.SetASEPasCha( new List<string>(), cd );	// パッシブスキル強化データを格納
		// Both SetASEPasCha results are read from the same bc.pasSkiEff, so each is cloned
		// straight away.
		bc.attPasSkiEff = CloneObj.CloneObject<BattleSystem.AllSkillEffect>( bc.pasSkiEff );
		bc.SetASEPasCha( new List<string>(), cd2 );	// パッシブスキル強化データを格納
		bc.defPasSkiEff = CloneObj.CloneObject<BattleSystem.AllSkillEffect>( bc.pasSkiEff );
		
		bc.cmdInputNow = cmd;
		bc.CalcPowRepair();

		// One lastDamage goes to each slot the skill's effects allow; 40 with only RE001 gives
		// [40, 0].
		damage[ 0 ] = sd.CheckEffect("RE001") ? bc.lastDamage : 0;
		damage[ 1 ] = sd.CheckEffect("RE004") ? bc.lastDamage : 0;
		return damage;
	}
}
