/*
 * Role purchase window. curRole, set before OnStart, picks the pack and the model: 2 gives goods 7
 * with the first model, 3 gives goods 8 with the second, and any other value falls back to goods 0
 * with no model shown. The window then shows the career's hp, attack, def and crit bonuses. On a
 * 30007 reply it records the purchase and notifies the home scene.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.Player;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BuyRoleWindow : LiBaoBaseWin
    {
       [HideInInspector]
       public int curRole=0;
       public UILabel[] ProList;
       public GameObject[] RoleList;

       public override void OnStart()
       {
           int goods_id=0;
           foreach(GameObject go in RoleList)
           {
               go.SetActive(false);
           }
           if(curRole == 2){
               goods_id = 7;
               RoleList[0].SetActive(true);
           }
           else if(curRole == 3){
               goods_id = 8;
               RoleList[1].SetActive(true);
           }
           showDonate = true;
           iconWidth = 100;
           SetData(ShopManager.Instance.GetLiBaoVO(goods_id));
           goodsList.GetComponent<UITable>().padding = new Vector2(5, 0);


           CareerVO car=MapManager.Instance.GetCareerInfo(curRole);

           // ProList must hold at least four labels, in the order hp, attack, def, crit.
           SetValue(ProList[0],car.hp);
           SetValue(ProList[1],car.attack);
           SetValue(ProList[2],car.def);
           SetValue(ProList[3],car.crit);
           base.OnStart();
           goodsList.localPosition = new Vector3(210, -65, 0);

       }
       void SetValue(UILabel lab,int value)
       {
           // Formats the value as a signed percent: 15 becomes "+15%" and −5 becomes "-5%".
           if (value >= 0)
           {
               lab.text = "+" + value + "%";
           }
           else
           {
               lab.text = "-" + (-value) + "%";
           }
       
       }

       public override void OnReceiveServerData(int cmd, BaseCommand data)
       {
           base.OnReceiveServerData(cmd,data);
           switch (cmd)
           {
               case 30007:
                     // Saves the role locally before notifying the scene. The cast that follows
                     // requires the current scene to be a HomeScene.
                     GamePrefsManager.Instance.SaveBuyRole(curRole);
                     ((HomeScene)SceneManager.Instance.CurrentSence).BuyRoleSuccess();
                 break;
           }
       }
    }
}
