/*
 * Sends the end-of-dungeon result to the server and shows the result panel when the reply arrives.
 * A single shared instance is used. Submit subscribes to NetManager's server events, gets the
 * score from FightCalculate.FinalScore, builds a pipe-separated id string from drops of types 1, 6
 * and 7, and sends command 15305 with the current city, map, area, difficulty level and monster
 * count. When the 15305 reply arrives, the handler stores it, opens FightOverPanel with it, and
 * unsubscribes.
 */
using UnityEngine;
using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using GameBase;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Net.Command;
using BrateLix.HUD;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenEndTimerWin
    {
        /// <summary>
        /// Score and star from FinalScore, copied into the request.
        /// </summary>
        private CalculateVO calcuate;
        /// <summary>
        /// The latest 15305 reply. ShowFightOverPanel passes whatever is stored here to the panel.
        /// </summary>
        private SCMD15305 resultData;

        public FuBenEndTimerWin() { }

        /// <summary>
        /// Created eagerly when the class is first used; Instance always returns this one object.
        /// </summary>
        private static readonly FuBenEndTimerWin _instance = new FuBenEndTimerWin();
        public static FuBenEndTimerWin Instance { get { return _instance; } }

        public void Submit()
        {
            // Subscribes before sending, so the reply is caught. Each call adds another
            // subscription, and ShowFightOverPanel removes one.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            calcuate = FightCalculate.FinalScore();
            var dropList = DropManager.Instance.DropList;
            string goods = string.Empty;
            // A null drop list sends an empty goods string.
            if (dropList != null)
            {
                foreach (var item in dropList)
                {
                    // Types 6, 7 and 1 are handled the same way, and all other types are skipped.
                    // For example, drops (type 1, id 101), (type 3, id 5) and (type 6, id 202)
                    // give "101|202".
                    switch (item.type)
                    {
                        case 6:
                            {
                                // The first id gets no separator; each later id is preceded by
                                // "|".
                                if (goods == string.Empty)
                                {
                                    goods = item.id.ToString();
                                }
                                else
                                {
                                    goods += "" + "|" + item.id.ToString();
                                }
                                break;
                            }

                        case 7:
                            {
                                if (goods == string.Empty)
                                {
                                    goods = item.id.ToString();
                                }
                                else
                                {
                                    goods += "" + "|" + item.id.ToString();
                                }
                                break;
                            }

                        case 1:
                            {
                                if (goods == string.Empty)
                                {
                                    goods = item.id.ToString();
                                }
                                else
                                {
                                    goods += "" + "|" + item.id.ToString();
                                }
                                break;
                            }

                    }
                }
            }

            CCMD15305 pk = new CCMD15305();
            pk.cityId = SceneManager.Instance.CurrentSence.CurCityVO.id;
            pk.mapId = SceneManager.Instance.CurrentSence.CurMapVO.id;
            pk.areaId = SceneManager.Instance.CurrentSence.CurArea.id;
            pk.score = calcuate.score;
            pk.star = calcuate.star;
            pk.goods_str = goods;
            pk.level = SceneManager.Instance.CurFubenLevel;
            pk.monster_num = SceneManager.Instance.CurrentSence.SkillMonsterNum;
            NetManager.Instance.SendData((ushort)15305, pk);
            
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only command 15305 is acted on; all other messages are ignored here.
            switch (cmd)
            {
                case 15305:
                    this.OnSendFligthResultBack((SCMD15305)data);
                    break;
            }
        }

        private void OnSendFligthResultBack(SCMD15305 data)
        {
            this.resultData = data;

            this.ShowFightOverPanel();
        }

        public void ShowFightOverPanel()
        {
            GameObject go = SceneManager.Instance.CurrentSence.ShowWindow("FightOverPanel");
            go.GetComponent<FightOverPanel>().SumMethod(resultData);
           

            // Unsubscribes after the panel is shown, so later 15305 messages no longer reach this
            // instance.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        }
    }
}
