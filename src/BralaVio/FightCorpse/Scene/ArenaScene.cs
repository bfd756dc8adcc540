/*
 * Stages a one-on-one PvP arena fight against another player's character that an ArenaAIController
 * drives. InitInfo spawns the opponent, moves it into the Monster layer and tag so it is fought
 * like a monster, attaches a locked AI and opens the arena panel. The panel's OnArenaStart
 * callback unlocks the AI. The fight ends on the first death or on OnTimeOut; each path stops the
 * panel timer and sends the encrypted arena id and result as command 49004. The 49004 reply
 * updates the role's rank, score and honour and shows the result.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Net.Command;
using BrateLix.Local;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BrateLix.Scene;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene.Arena;


namespace BralaVio.FightCorpse.Scene
{
	public class ArenaScene : NGameSence
	{
		private ArenaAIController playerAIController;
		
		private ArenaPanelWindow arenaPanelWindow;
		
		private OtherPlayerCharacter otherPlayer;
		
		private bool isDeath = false;
			
		public ArenaScene()
		{
			
		}
		
		public override void OnSceneLoaded()
		{
			SceneManager.Instance.CurFubenLevel=1;
			base.OnSceneLoaded();
			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(_curMapVO.bgSound),arenaPanelWindow.gameObject);
			ArenaManager.Instance.isBack = true;
			
			FightCalculate.isPvP = true;
			
			StoAllAI(false);
		}
		
		public override void MakeTryEquip()
		{
			
		}
		
		public override void InitInfo()
		{
			//不显示技能
			mControlPanelWindow.gameObject.SetActive(false);
			
			Vector3 playerPos = VectorUtils.String2Vet3(_curArea.playerPos);
			
			// Fixed spawn coordinates overwrite whatever the opponent's data carried, before
			// OnAddPlayer places it.
			ArenaManager.Instance.OtherPlayerBaseVO.x = 34;
			ArenaManager.Instance.OtherPlayerBaseVO.y = 48;
			
			
			OnAddPlayer(ArenaManager.Instance.OtherPlayerBaseVO);
			// The cast relies on OnAddPlayer having registered the opponent in _playerDic under
			// its id.
			otherPlayer = (OtherPlayerCharacter)_playerDic[ArenaManager.Instance.OtherPlayerBaseVO.id];
			// The opponent targets both the Player and Robot layers, so it attacks the local
			// player and any robots.
			otherPlayer.EnmenyLayer = (1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Robot"));
			otherPlayer.EnmenyTag = "Player";
			// Putting the opponent in the Monster layer and tag lets the player's monster-aimed
			// attacks hit it.
			NGUITools.SetLayer(otherPlayer.gameObject,LayerMask.NameToLayer("Monster"));
			otherPlayer.gameObject.tag = "Monster";
			
			///下面是AI代码
			playerAIController = otherPlayer.AddState<ArenaAIController>();
			otherPlayer.playerAIController = playerAIController;
			playerAIController.isMonster = false;
			playerAIController.moveSpeed = otherPlayer.moveSpeed;
			playerAIController.attackDistance = ArenaManager.Instance.OtherPlayerBaseVO.att_distan;
            playerAIController.attackSpeed = ArenaManager.Instance.OtherPlayerBaseVO.weapon_speed;
			playerAIController.EnmenyLayer = otherPlayer.EnmenyLayer;
			playerAIController.EnmenyTag = otherPlayer.EnmenyTag;
			// The AI stays locked and idle until OnArenaStart unlocks it when the panel starts the
			// fight.
			playerAIController.Lock();
			otherPlayer.transform.LookAt(playerPos);
			///代码结束
			
			MainManager.Instance.OnFixedUpdateDelegateEvent += ShowArrow;
			
			//战斗数据统计
			FightCalculate.Reset();
			
			//显示竞技场界面
			arenaPanelWindow = ShowWindow("ArenaPanelWindow").GetComponent<ArenaPanelWindow>();
			
			arenaPanelWindow.playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
			arenaPanelWindow.otherPlayerInfoBar.playerVo = ArenaManager.Instance.OtherPlayerBaseVO;
			
			arenaPanelWindow.OnArenaStart=OnArenaStart;
			
			// A zero-duration tween to alpha 0 hides the joystick at once; OnArenaStart fades it
			// back in over 0.2 seconds.
			TweenAlpha.Begin(mJoystick.gameObject,0,0);
			
			//玩家一开始就看着敌人
			Player.transform.localRotation=Quaternion.Euler(0f,45f,0f);
		}
		
		private void OnArenaStart()
		{
			TweenAlpha.Begin(mJoystick.gameObject,0.2f,1);
			playerAIController.UnLock();
		}
		
		/// <summary>
		/// Nothing shown resets isDeath, so only the first death in a fight decides and submits the
		/// result.
		/// </summary>
		public override void OnPlayerDeath(int id)
		{
			//防止动画还没播完就重复触发
			if(isDeath)
			{
				return;
			}
			
			isDeath=true;
			
			// The local role dying sets result 2; any other id, the opponent, sets 1.
			if(id == RoleManager.Instance.roleBaseInfo.id)
			{
				ArenaManager.Instance.arena_result = 2;
			}
			else
			{
				ArenaManager.Instance.arena_result = 1;
			}
			
			arenaPanelWindow.StopArenaTimer();
			
			submitArenaResult();
		}
		
		// 竞技场时间到了
		public void OnTimeOut()
		{
			//修改连招界面显示状态，防止点击
			mControlPanelWindow.gameObject.SetActive(false);
			
			SetAutoFlight(false);
			
			otherPlayer.StopAttack();
			
			playerAIController.Lock();
			
			arenaPanelWindow.StopArenaTimer();
			
			submitArenaResult();
		}
		
		// 提交结果
		private void submitArenaResult()
		{
			CCMD49004 msg=new CCMD49004();
			// Arena id 7 with result 1 gives "7|1" before encryption.
			string result = ArenaManager.Instance.arena_Id + "|" + ArenaManager.Instance.arena_result;
			result = BaseModle.Encrypt(result);
			msg.result = result;
			
			SendDataToServer(49004,msg);
		}
		
		public override void OnReceiveServerData (int cmd, BaseCommand data)
		{
			base.OnReceiveServerData (cmd, data);
			switch(cmd)
			{
				case 49004:
					SCMD49004 msg=(SCMD49004)data;
					OnServerCallBack(msg);
					// Rank and score are replaced, but honour is added on, and LocalManager stores
					// the gained amount under "honour".
					RoleManager.Instance.roleBaseInfo.arena_rank = msg.arena_rank;
					RoleManager.Instance.roleBaseInfo.arena_score = msg.arena_score;
					LocalManager.Instance.UpdatePlayer("arena_rank",msg.arena_rank.ToString());
					LocalManager.Instance.UpdatePlayer("arena_score",msg.arena_score.ToString());
					LocalManager.Instance.UpdatePlayer("honour",msg.getHonour.ToString());
					
					RoleManager.Instance.roleBaseInfo.honour = RoleManager.Instance.roleBaseInfo.honour + msg.getHonour;
					// The null check skips the notification when nothing has subscribed.
					if(RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent != null)
					{
						RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent();
					}
					break;
			}
		}
		
		private void OnServerCallBack(SCMD49004 data)
		{
			arenaPanelWindow.ShowResultData(data.result,data.getScore,data.getHonour,data.getScore1,data.getHonour1);
			
		}
	}
	
}
