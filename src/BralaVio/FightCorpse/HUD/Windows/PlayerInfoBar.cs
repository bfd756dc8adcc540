/*
 * Shows a PlayerBaseVo on a bar. Name and avatar sprite are set once at start, and the HP slider
 * and label are refreshed every physics tick. Nothing is updated while playerVo is null.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Persons;
using BralaVio.FightCorpse.Scene.Persons.Controlls;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
public class PlayerInfoBar : GameBehaviour
{
	public UISlider HPBar;
	public UILabel labHp;
	public UILabel labName;
	public UISprite tetAvatar;
	public PlayerBaseVo playerVo;

	public override void OnStart ()
	{
		base.OnStart ();
		if (playerVo != null) {
			labName.text = playerVo.name;
			// The sprite name is built from the career value, so career 3 gives "seer_ztx_03".
			tetAvatar.spriteName = "seer_ztx_0" + playerVo.career;
		}
	}

	public void FixedUpdate ()
	{
		if (playerVo != null) {
			// Example: hp 50 and maxHp 200 give a slider value of 0.25 and the label "50 /200".
			HPBar.value = (float)playerVo.hp / (float)playerVo.maxHp;
			labHp.text = playerVo.hp + " /" + playerVo.maxHp;

		}
	}
}
}
