/*
 * Shows one city entry and its maps for the current mode (curModel 1, 2 or 3). SetData first
 * checks each map's status field for that mode to decide whether the city has been reached. It
 * then shows either the locked background or the star sprites and calls MakeMap. MakeMap rebuilds
 * one child item per map and records the last map flagged open for GetlLastOpen. Clicks on items
 * are forwarded through OnOpenFuBen with the city and the map. ShowData changes the mode and
 * reruns SetData.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Map;
using BralaVio.FightCorpse.Utils;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Funciton;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class CityItem : MonoBehaviour
    {
        public GameObject bg;
        public UILabel labName;
        /// <summary>
        /// Hidden in Awake, then shown or hidden all together by SetData.
        /// </summary>
        public UISprite[] starArr;

        [HideInInspector]
        public BrateLix.Scene.VO.map.CityVO cityVO;
        [HideInInspector]
        public OpenFuBenDelegateEvent OnOpenFuBen;

        

        /// <summary>
        /// Selects which status_N and star_N fields SetData reads; MakeMap resets it to 1.
        /// </summary>
        public int curModel = 1;
        /// <summary>
        /// Index in listItem of the last map flagged isOpened, or -1 when none.
        /// </summary>
        private int lastOpenMap = -1;

        /// <summary>
        /// SetData flags the city with this id as IsSpecCity.
        /// </summary>
        private int s_cityId = 9999;

        private List<FuBenListItem> listItem = new List<FuBenListItem>();

        void Awake()
        {
            
            foreach (UISprite sprite in this.starArr)
            {
                sprite.gameObject.SetActive(false);
            }
            
        }

        public void MakeMap()
        {
            // Old items are destroyed before rebuilding; the null check skips entries whose
            // objects are already destroyed.
            foreach (FuBenListItem oldItem in this.listItem)
            {
                if (oldItem != null)
                {
                    Destroy(oldItem.gameObject);
                }
            }
            this.listItem.Clear();
            lastOpenMap = -1;

            int index = 0;
            // Resetting to 1 here means every item receives mode 1, and later SetData calls read
            // mode 1 until ShowData sets another.
            curModel = 1;
            foreach (MapVO vo in this.cityVO.maps)
            {
                Transform fubenItem = MainManager.Instance.ResourcesManager.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/FubenListItem").transform;
                // Each item is named by its map id and placed at the position parsed from the
                // map's iconpos string.
                fubenItem.name = vo.id.ToString();
                
                fubenItem.parent = this.transform;
                fubenItem.localPosition = BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(vo.iconpos);
                fubenItem.localScale = Vector3.one;

                FuBenListItem fubenListItem = fubenItem.GetComponent<FuBenListItem>();
                fubenListItem.OnClickFuBenListItem = this.ClickFuBenListItem;

                fubenListItem.SetData(vo, this.curModel);
                fubenListItem.bg.mainTexture = ResourcesManager.Instance.LoadMapIcon(vo.icon);

                this.listItem.Add(fubenListItem);

                // If the opened flags are true, true, false, the index kept is 1.
                if (vo.isOpened)
                {
                    lastOpenMap = index;
                }

                index++;
            }

            
            
        }

       
        public void SetData(BrateLix.Scene.VO.map.CityVO vo)
        {
            this.cityVO = vo;
            // Once any map sets move or complete, it stays true, so every later map is judged with
            // it already set.
            bool move = false;
            bool complete = false;

            // minStar starts at 3 and falls to the lowest star count among the maps checked after
            // a completion. A map checked while the city is reached but not completed sets it to
            // 0. Statuses 2 and 2 with stars 3 and 2 give 2.
            int minStar = 3;
            if (this.cityVO != null)
            {
                foreach (MapVO map in this.cityVO.maps)
                {
                    switch (this.curModel)
                    {
                        case 1:
                            if (map.status_1 > 0)
                            {
                                move = true;
                            }
                            if (map.status_1 > 1)
                            {
                                complete = true;
                            }
                            break;
                        case 2:
                            if (map.status_2 > 0)
                            {
                                move = true;
                            }
                            if (map.status_2 > 1)
                            {
                                complete = true;
                            }
                            break;
                        case 3:
                            if (map.status_3 > 0)
                            {
                                move = true;
                            }
                            if (map.status_3 > 1)
                            {
                                complete = true;
                            }
                            break;
                        default:
                            break;
                    }

                    if (move)
                    {
                        if (complete)
                        {
                            switch (this.curModel)
                            {
                                case 1:
                                    if (minStar > map.star_1)
                                    {
                                        minStar = map.star_1;
                                    }
                                    break;
                                case 2:
                                    if (minStar > map.star_2)
                                    {
                                        minStar = map.star_2;
                                    }
                                    break;
                                case 3:
                                    if (minStar > map.star_3)
                                    {
                                        minStar = map.star_3;
                                    }
                                    break;
                                default:
                                    break;
                            }
                           
                        }
                        else
                        {
                            minStar = 0;
                        }
                    }
                }
                
                if (this.cityVO != null)
                {
                    this.labName.text = this.cityVO.name;
                    // For the flagged city, while function 18 is locked, the name shows the
                    // OPEN_LEVEL text with '#' replaced by the unlock level.
                    if (this.cityVO.id == s_cityId)
                    {
                        this.cityVO.IsSpecCity = true;
                        if (!OpenFunctionManager.Instance.CheckFunctionOpen(18))
                        {
                            FuncitonLockVO lockVO = OpenFunctionManager.Instance.GetFuncitonLockVO(18);

                            string desc = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
                            desc = desc.Replace("#", lockVO.level.ToString());
                            this.labName.text = desc;
                        }
                    }
                    // Every star gets the same sprite. A city with no reached map shows bg and
                    // hides the stars, and any other city does the reverse.
                    foreach (UISprite sprite in this.starArr)
                    {
                        sprite.spriteName = "winstar02";
                    }
                   
                    if (!move)
                    {
                        this.bg.SetActive(true);

                        foreach (UISprite sprite in this.starArr)
                        {
                            sprite.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        this.bg.SetActive(false);
                        foreach (UISprite sprite in this.starArr)
                        {
                            sprite.gameObject.SetActive(true);
                        }
                    }
                }
                // Items are rebuilt on every SetData; with a null city nothing runs and the old
                // items stay.
                this.MakeMap();
            }
        }

        /// <summary>
        /// Forwards the clicked map together with this city, but only if a listener is set.
        /// </summary>
        public void ClickFuBenListItem(MapVO vO)
        {
            if (this.OnOpenFuBen != null)
            {
                this.OnOpenFuBen(this.cityVO, vO);
            }
        }

        /// <summary>
        /// Stores the mode, then recomputes the display for the stored city.
        /// </summary>
        public void ShowData(int model)
        {
            this.curModel = model;
            this.SetData(this.cityVO);
        }

        public FuBenListItem GetlLastOpen()
        {
            // Returns null when no map was flagged open in the last MakeMap.
            if (lastOpenMap > -1)
            {
                return listItem[lastOpenMap];
            }
            else
            {
                return null;
            }
        }
    }
}
