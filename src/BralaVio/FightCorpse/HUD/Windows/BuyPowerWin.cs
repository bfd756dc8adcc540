/*
 * Offers goods type 10000 as a single item. OnAwake looks it up in the goods list, builds a
 * GoodsInfo from the type id if it is absent, converts that to an EquipVO and shows it. Pressing
 * OK sends a purchase request, and a 15019 reply resets the item display and plays sound 1139. The
 * server handler is attached in OnAwake and removed only in OnClose.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Chatting;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Net.Command;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BuyPowerWin:BaseWindow
    {
        public DaoJuListItem daoJuListItem;
        public GameObject btnOK;
        private int goods_id = 10000; 
        public override void OnAwake()
        {
            base.OnAwake();
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            GoodsInfo data=GoodsListManage.Instance.getOneTypeGoods(goods_id);
            if(data==null)
            {
                 data = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goods_id);
            }
            EquipVO equip=EquipManager.Instance.GetEquipByGoodsInfo(data);
            daoJuListItem.SetData(equip);
            btnOK.AddComponent<UIEventListener>().onClick = OnOK;

        }
        void OnOK(GameObject btn)
        {
            CCMD15030 ccmd = new CCMD15030();
            // Uses the id on the EquipVO that was shown, so SetData in OnAwake must have run
            // first.
            ccmd.gid = daoJuListItem.equipVO.id;
            ccmd.equip = 1;
            this.SendDataToServer((ushort)30014, ccmd);
        }
        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Only 15019 is handled; every other command is ignored here.
                case 15019:
                    daoJuListItem.ResetData();
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), gameObject);

                    break;
            }
        }
        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);

        }
    }
}
