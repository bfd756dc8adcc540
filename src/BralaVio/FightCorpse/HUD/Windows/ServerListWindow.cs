/*
 * Shows the last-used server and a list of all servers, each with a status label, and reports the
 * one the player taps. Initialize creates the storage and OnStart then calls OnShowData, so
 * all_Server_List and last_Server must be filled before the window starts. Rows are named by
 * server id; OnItemSel parses that name to find the entry in the current list, passes it to
 * OnServerSelDelegate and closes the window.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using System.Collections.Generic;
    using UnityEngine;
    using BralaVio.FightCorpse.Configs;
    using BralaVio.FightCorpse.VO.Equip.Strength;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Resources;
    using BrateLix.Scene.Assets;
    using BrateLix.Scene.VO;
    using BralaVio.FightCorpse.Common;

    public class ServerListWindow : BaseWindow
    {
        public GameObject btnLastLogin;
        public UILabel labLastLogin;
        public UILabel labLastLoginState;
        public Transform itemContent;
        private List<GameObject> curItemList;
        public Transform scroll;

        public List<ServerInfoVo> all_Server_List = new List<ServerInfoVo>();
        public List<ServerInfoVo> recom_Server_List = new List<ServerInfoVo>();
        public ServerInfoVo last_Server = new ServerInfoVo();
        /// <summary>
        /// Server lists keyed by category; OnShowData adds the "all" entry.
        /// </summary>
        public Dictionary<string, List<ServerInfoVo>> ServerItemData;
        public OnServerSelDelegate OnServerSelDelegate;
        /// <summary>
        /// Key of the list on screen, used by OnItemSel for its lookup.
        /// </summary>
        private string curType;

        public override void Initialize()
        {
            ServerItemData = new Dictionary<string, List<ServerInfoVo>>();
            curItemList = new List<GameObject>();
        }

        public override void OnStart()
        {
            base.OnStart();
            OnShowData();
        }

        public void OnShowData()
        {
            if (last_Server != null)
            {
                labLastLogin.text = last_Server.name;
                // isnew == 1 takes precedence over state; state 2 gets its own label, while state
                // 1 and every other value share the same label.
                if (last_Server.isnew==1)
                {
                    labLastLoginState.text ="[2dab09]新区[-]";
                }
                else if (last_Server.state==1)
                {
                    labLastLoginState.text ="[2dab09]畅通[-]";
                }
                else if (last_Server.state==2)
                {
                    labLastLoginState.text ="[b13109]爆满[-]";
                }
                else
                {
                    labLastLoginState.text ="[2dab09]畅通[-]";
                }

                // Tapping the last-login button only closes the window; OnServerSelDelegate is not
                // called.
                btnLastLogin.AddComponent<UIEventListener>().onClick = OnClose;
            }

            // Dictionary.Add throws if "all" is already present, so OnShowData can run only once
            // after Initialize.
            ServerItemData.Add("all", all_Server_List);

            ShowItem("all");
        }

        private void ShowItem(string type)
        {
            curType = type;
            // Rows from any earlier call are destroyed before the new set is built; an unknown
            // type leaves the list empty.
            for (int i = 0; i < curItemList.Count; i++)
            {
                Destroy(curItemList[i]);
            }
            curItemList.Clear();

            if (!ServerItemData.ContainsKey(type))
            {
                return;
            }

            List<ServerInfoVo> serverList = ServerItemData[type];
            int x = 0;

            for (int j = 0; j < serverList.Count; j++)
            {
                GameObject itemGo = InstantiateHUDObject("ServerItem");

                // The row's name is the server id, which OnItemSel parses back.
                itemGo.name = serverList[j].id.ToString();

                itemGo.transform.parent = itemContent.transform;
                // x stays 0, so every row is placed at the local origin of itemContent with unit
                // scale.
                x = 0;
                itemGo.transform.localPosition = new Vector3(x, 0f, 0f);
                itemGo.transform.localScale = new Vector3(1f, 1f, 1f);

                GameObject labNameGo = itemGo.transform.FindChild("Name").gameObject;
                labNameGo.GetComponent<UILabel>().text = serverList[j].name;

                UILabel labState = itemGo.transform.FindChild("labState").GetComponent<UILabel>();

                if (serverList[j].isnew==1)
                {
                    labState.text = "[2dab09]新区[-]";
                }
                else if (serverList[j].state==1)
                {
                    labState.text = "[2dab09]畅通[-]";
                }
                else if (serverList[j].state==2)
                {
                    labState.text = "[b13109]爆满[-]";
                }
                else
                {
                    labState.text = "[2dab09]畅通[-]";
                }


                labNameGo.GetComponent<UILabel>().color = new Color(34, 45, 56);

                curItemList.Add(itemGo);

                itemGo.AddComponent<UIEventListener>().onClick = OnItemSel;
            }
        }

        /// <summary>
        /// Returns the first entry in the type's list with this id, or null when the type or the id
        /// is missing.
        /// </summary>
        private ServerInfoVo GetItemById(int id, string type)
        {
            if (!ServerItemData.ContainsKey(type)) return null;

            List<ServerInfoVo> itemList = ServerItemData[type];
            
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].id == id) return itemList[i];
            }
            
            return null;
        }

        private void OnItemSel(GameObject item)
        {
            ServerInfoVo itemVO = GetItemById(int.Parse(item.name), curType);

            // An unmatched id leaves the window open and the delegate uncalled.
            if (itemVO == null) return;

            if (OnServerSelDelegate != null)
            {
                OnServerSelDelegate(itemVO);
            }
            OnClose(item);
        }

        public override void OnClose(GameObject button)
        {
            base.OnClose(button);
        }
    }
}
