/*
 * Runs a wave-based challenge map. InitInfo only requests the drop tables (30009), and the scene
 * setup in base.InitInfo waits until they arrive. CheckNextStep spawns waves inside an area and
 * moves to the next area once it is cleared, counting each area as one wave on the control panel.
 * When the local player dies, the wave reached and kill counts go to the server as 59003. The
 * reply triggers a 30010 request with the dropped item ids, and its reply opens the result window.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Net.Command;
using BrateLix.Scene.Challenge;
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Local;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Global;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Net;
using BralaVio.FightCorpse.VO.drop;
using System.Collections.Generic;

namespace BralaVio.FightCorpse.Scene
{
	public class ChallengeScene : NGameSence
	{
		private int curWave = 1;
		
		private CalculateVO calcuate;
		
		public int delayShowTime;
		
		public ChallengeScene()
		{
			
		}
		
		public override void OnSceneLoaded ()
		{
			SceneManager.Instance.CurFubenLevel = 1;
			Coefficient.Instance.MapResId = "102";
			base.OnSceneLoaded ();
			ChallengeManager.Instance.isBack = true;
			
			_sceneType = SceneTypeEnum.CHALLENGE_SCENCE;
			
			isCleanGold = false;
			
			mControlPanelWindow.ShowWave(LanguageManager.Instance.GetValueByKey("challengeTip").Replace("%name%",_curMapVO.name).Replace("%wave%",curWave.ToString()));
		}
		
		public override void MakeTryEquip ()
		{
			
		}
		
		public override void InitInfo()
		{
			//请求战斗掉落
			SendDataToServer(30009);
		}
		
		public override void OnPlayerDeath (int id)
		{
			if(id == RoleManager.Instance.roleBaseInfo.id)
			{
				// The delay is set before submitting and is later passed to the result window.
				delayShowTime = 3;
				SubmitFilghtResult();
			}
		}
		
		public void SubmitFilghtResult()
		{
			// Passes the remaining hp ratio and the map's star thresholds before FinalScore reads
			// the totals.
			FightCalculate.FightOver(_player.DataVo.hp/_player.DataVo.maxHp,_curMapVO.star2,_curMapVO.star3);
			
			CalculateVO _calcuate = FightCalculate.FinalScore();
			CCMD59003 msg = new CCMD59003();
			// Wave 3, max kill 12 and 40 skill kills give "3|12|40" before encryption.
			string result = curWave+"|"+_calcuate.maxKill+"|"+_skill_monster_num;
			result = BaseModle.Encrypt(result);
			msg.result = result;
			SendDataToServer(59003,msg);
		}
		
		public override void OnReceiveServerData (int cmd, BaseCommand data)
		{
			base.OnReceiveServerData (cmd, data);
			switch(cmd)
			{
				case 59003:
					// The 59003 reply is read as an SCMD59001.
					OnServerCallBack((SCMD59001)data);
					break;
				case 30009:
					OnReceiveChallengeDrop((SCMD30009)data);
					break;
				case 30010:
					ShowFightResult((SCMD30010)data);
					break;
			}
		}
		
		public void OnReceiveChallengeDrop(SCMD30009 data)
		{
			SceneManager.Instance.dropList = data.dropList;
			SceneManager.Instance.tdropList = data.tdropList;
			SceneManager.Instance.overDropList = data.overDropList;
			base.InitInfo();
		}
		
		private int fight_score;
		
		private void OnServerCallBack(SCMD59001 data)
		{
			ChallengeManager.Instance.UpdateChallengeInfo(data);
			
			fight_score = data.score;
			
			// Only type-1 drops are joined; ids 5 and 9 give "5|9". With no drops, an empty string
			// is still sent.
			List<ItemVO> _dropList = DropManager.Instance.DropList;
			string goodsStr = string.Empty;
			if(_dropList!=null)
			{
				foreach(ItemVO itemVo in _dropList)
				{
					switch(itemVo.type)
					{
						default:
							break;
						case 1://物品ID
							if(goodsStr==string.Empty)
								goodsStr = itemVo.id+"";
							else
								goodsStr += "|"+itemVo.id;
							break;
					}
				}
			}
			CCMD30010 _msg = new CCMD30010();
			_msg.goods_str=goodsStr;
			SendDataToServer(30010,_msg);
		}
		
		public void ShowFightResult(SCMD30010 data)
		{
			ChallengeResultWindow _window = ShowWindow("ChallengeResultWindow").GetComponent<ChallengeResultWindow>();
			_window.ShowData(curWave,fight_score,data.gold,delayShowTime);
			
		}
		
		/// <summary>
		/// Example: with leastMonster 2, the next wave is fetched once 2 or fewer monsters remain,
		/// until _curMonsterTimes passes totalTimes.
		/// </summary>
		public override void CheckNextStep()
		{
			//currTime要和totalTimes在一起
			if(_curMonsterTimes<=_curArea.totalTimes)
			{
				if(_curAreaMonsterVO == null || _monsterDic.Count<=_curAreaMonsterVO.leastMonster)
				{
					//check是否可以读当前area下一波怪
					GetNextWaveMonster();
				}
			}
			else if(_curMonsterTimes>_curArea.totalTimes&&_monsterDic.Count==0)
			{
				//check是否可以读下个area
				if(_curAreaCount<_curMapVO.areas.Count)
				{
					// Waves count areas, so curWave goes up only when a cleared area leads to
					// another.
					OnGotoNextArea();
					curWave ++;
					mControlPanelWindow.ShowWave(LanguageManager.Instance.GetValueByKey("challengeTip").Replace("%name%",_curMapVO.name).Replace("%wave%",curWave.ToString()));
				}
			}
		}
	}
}
