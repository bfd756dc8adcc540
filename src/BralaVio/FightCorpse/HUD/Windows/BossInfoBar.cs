/*
 * Draws a boss health bar split into four sprites, each standing for a quarter of max HP and each
 * 248 pixels wide when full. Show resets all four to full width and starts polling. FixedUpdate
 * reads the shared MonsterVo on every physics step, shrinks the sprite for the quarter the HP is
 * in, and hides the sprite of a quarter already drained. Once HP reaches zero, Hide runs and
 * clears the monster reference.
 */
using UnityEngine;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Monster;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BossInfoBar : GameBehaviour
    {
        public UILabel labName;
        public UISlider HPBar;
        public UILabel labHp;
        public UISprite[] proSpriteArr;
        [HideInInspector]
        public bool isShow = false;
        MonsterVo monsterVo;

        private UISprite proSprite;
        private UISprite preProSprite;
        private float step = 0.25f;

        public override void  OnAwake()
	    {
            gameObject.SetActive(false);
 	        base.OnAwake();
	    }

        public void Show(MonsterVo vo)
        {
            monsterVo = vo;
            for (int i = 0; i < proSpriteArr.Length; i++)
            {
                proSpriteArr[i].gameObject.SetActive(true);
                // 248 is the full width that the FixedUpdate formulas scale from.
                proSpriteArr[i].width = 248;
            }
            proSprite = null;
            preProSprite = null;
            labName.text = monsterVo.name;
            gameObject.SetActive(true);
            isShow = true;

        }

        public void Hide()
        {
            monsterVo = null;
            isShow = false;
            gameObject.SetActive(false);
        }

        public void FixedUpdate()
        {
            if (!isShow || monsterVo == null) return;
            if (monsterVo.hp > 0)
            {
                // At exactly full HP no sprite width changes; only the HP text below is updated.
                if (monsterVo.hp < monsterVo.maxHp)
                {
                    // Multiplying by 1.0f first keeps the division in floating point, so 900 of
                    // 1000 gives 0.9.
                    float progress = 1.0f * monsterVo.hp / monsterVo.maxHp;
                    if (progress >= 0 && progress <= step)
                    {
                        //最后一格血
                        proSprite = proSpriteArr[3];
                        proSprite.width = Mathf.CeilToInt(248 * (1- (( step - progress) / step)));
                        if (preProSprite != proSprite && preProSprite != null)
                        {
                            preProSprite.gameObject.SetActive(false);
                            preProSprite = proSprite;
                        }
                    }
                    else if (progress > step && progress <= 2 * step)
                    {
                        //第三格血
                        proSprite = proSpriteArr[2];
                        proSprite.width = Mathf.CeilToInt(248 * (1- ((2 * step - progress) / step)));
                        if (preProSprite != proSprite && preProSprite != null)
                        {
                            preProSprite.gameObject.SetActive(false);
                            preProSprite = proSprite;
                        }
                    }
                    else if (progress > 2 * step && progress <= 3 * step)
                    {
                        //第二格血
                        proSprite = proSpriteArr[1];
                        // Lower quarters round up. For example, progress 0.6 gives 248 × (1 −
                        // 0.15/0.25) = 99.2, which becomes 100.
                        proSprite.width = Mathf.CeilToInt(248 * (1- ((3 * step - progress) / step)));
                        if (preProSprite != proSprite && preProSprite != null)
                        {
                            preProSprite.gameObject.SetActive(false);
                            preProSprite = proSprite;
                        }
                    }
                    else if (progress > 3 * step && progress <= 4 * step)
                    {
                        //第一格血
                        proSprite = proSpriteArr[0];
                        // Top quarter example: progress 0.9 gives 248 × (1 − 0.1/0.25) = 148.8,
                        // floored to 148. This branch is the one that first records preProSprite,
                        // so hiding in the lower quarters only begins after a reading in this
                        // range.
                        proSprite.width = Mathf.FloorToInt(248 * (1- ((4 * step - progress) / step)));
                        preProSprite = proSprite;
                    }
                }
                labHp.text = monsterVo.hp + " /" + monsterVo.maxHp;
            }
            else
            {
                // HP at or below zero hides the bar, and the null check at the top then stops
                // further polling.
                Hide();
            }
        }
    }
}
