/*
 * Window for using item 50098 to raise the player's level. It shows the item through
 * DaoJuListItem, along with the player's level, experience bar and career avatar. OnAwake
 * subscribes to server data and OnClose unsubscribes. OK sends a use request and the one-key
 * button opens a gift-pack shop window; both refuse at level 100 or above. Server replies reset
 * the item display, and level-related replies refresh the experience display and tell the scene
 * about any level gained.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using ReceiveNetWorkData = BrateLix.Net.NetManager.ReceiveNetWorkData;
    using UnityEngine;
    using BralaVio.FightCorpse.Audio;
    using BralaVio.FightCorpse.Common;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Scene;
    using BrateLix.Scene.BackPack;
    using BrateLix.Scene.Characters;
    using BrateLix.Scene.Shop;
    using BrateLix.Scene.VO.BackPack;

    public class UseDaoJuWin : BaseWindow
    {
        public DaoJuListItem daoJuListItem;
        public GameObject btnOK;
        public GameObject btnOne;
        public UILabel labInfo;
        public UILabel labLevel;
        public UILabel labExp;
        public UISlider sdExp;
        public UISprite textAvatar;
        /// <summary>
        /// Item type this window always uses. When the player owns none, a GoodsInfo is built from
        /// the type so the item can still be shown.
        /// </summary>
        private int goods_id = 50098;
        private int curPlayerLevel = 0;

        public override void OnAwake()
        {
            base.OnAwake();

            NetManager instance = NetManager.Instance;
            instance.OnReceiveServerData = (ReceiveNetWorkData)System.Delegate.Combine(instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));

            GoodsInfo goods = GoodsListManage.Instance.getOneTypeGoods(goods_id);
            // Null means the player has none of this item type in inventory.
            if (goods == null)
            {
                goods = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goods_id);
            }

            BralaVio.FightCorpse.VO.Equip.EquipVO equipVO = EquipManager.Instance.GetEquipByGoodsInfo(goods);
            daoJuListItem.SetData(equipVO);
            btnOK.AddComponent<UIEventListener>().onClick = OnOK;
            btnOne.AddComponent<UIEventListener>().onClick = OnOneKey;

            labLevel.text = LanguageManager.Instance.GetValueByKey("LABEL20") + RoleManager.Instance.roleBaseInfo.level;
            // Experience as a fraction of the level's maximum; for example, 450 of 1000 gives
            // 0.45.
            sdExp.value = (float)RoleManager.Instance.roleBaseInfo.exp / (float)RoleManager.Instance.roleBaseInfo.maxExp;
            labExp.text = RoleManager.Instance.roleBaseInfo.exp + "/" + RoleManager.Instance.roleBaseInfo.maxExp;
            // The sprite name is built from the career number, so career 2 gives "seer_ztx_02".
            textAvatar.spriteName = "seer_ztx_0" + RoleManager.Instance.roleBaseInfo.career;

            // Baseline level that PlayerUpLevel compares against to detect a level gain.
            curPlayerLevel = RoleManager.Instance.roleBaseInfo.level;
        }

        void OnOK(GameObject btn)
        {
            // Re-read from the role data so the level-100 cap uses the live level.
            curPlayerLevel = RoleManager.Instance.roleBaseInfo.level;
            if (curPlayerLevel >= 100)
            {
                AlertMessageTip("已达到最大等级");
                return;
            }
            CCMD15030 cmd = new CCMD15030();
            cmd.gid = this.daoJuListItem.equipVO.id;
            cmd.equip = 1;
            // The request carries the item's id with equip set to 1 and is sent as command type
            // CCMD_30014.
            SendDataToServer(CCMDTYPE.CCMD_30014, cmd);
        }

        void OnOneKey(GameObject btn)
        {
            // Uses the cached level, which OnOK and PlayerUpLevel keep current.
            if (curPlayerLevel >= 100)
            {
                AlertMessageTip("已达到最大等级");
                return;
            }
            ShopManager.Instance.ShowLiBaoWin(9, "PlayerUpLevelLiBao");
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // SCMD_15019 only resets the item and plays sound 1139; it does not refresh the
                // level display.
                case SCMDTYPE.SCMD_15019:

                    daoJuListItem.ResetData();
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), gameObject);
                    break;
                // SCMD_30007 has no body of its own and falls through, so it is handled exactly
                // like SCMD_30014.
                case SCMDTYPE.SCMD_30007:

                case SCMDTYPE.SCMD_30014:
                    daoJuListItem.ResetData();
                    PlayerUpLevel();
                    break;
            }
        }

        /// <summary>
        /// Refreshes the level, experience bar and text, then notifies the scene only if the live
        /// level exceeds the cached one. A cached level of 0 is reported as 1. For example, a
        /// cached 12 with a live 14 calls OnPlayerLevelUp(12, 14) and caches 14, so the same gain
        /// is not reported twice.
        /// </summary>
        private void PlayerUpLevel()
        {
            labLevel.text = LanguageManager.Instance.GetValueByKey("LABEL20") + RoleManager.Instance.roleBaseInfo.level;
            sdExp.value = (float)RoleManager.Instance.roleBaseInfo.exp / (float)RoleManager.Instance.roleBaseInfo.maxExp;
            labExp.text = RoleManager.Instance.roleBaseInfo.exp + "/" + RoleManager.Instance.roleBaseInfo.maxExp;
            if (curPlayerLevel < RoleManager.Instance.roleBaseInfo.level)
            {
                if (curPlayerLevel == 0)
                {
                    curPlayerLevel = 1;
                }
                SceneManager.Instance.CurrentSence.OnPlayerLevelUp(curPlayerLevel, RoleManager.Instance.roleBaseInfo.level);
                curPlayerLevel = RoleManager.Instance.roleBaseInfo.level;
            }
        }


        /// <summary>
        /// Removes the handler added in OnAwake before the base window closes.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager instance = NetManager.Instance;
            instance.OnReceiveServerData = (ReceiveNetWorkData)System.Delegate.Remove(instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
            base.OnClose(button);
        }
    }
}
