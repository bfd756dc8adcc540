/*
 * Helpers that search a Transform hierarchy for objects named in a list and collect them, or their
 * TweenPosition components, into a collection the caller supplies. GetTransformsInChildren
 * resolves each name with Transform.Find under one parent. GetTransformInChild walks the whole
 * subtree depth-first, and GetTweenPosFormInchild runs that walk and then filters for
 * TweenPosition. Results are appended and never cleared.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Security;

using UnityEngine;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// 取模型内东西
    /// 
    /// 依赖着Linq
    /// </summary>
    public class GetModular
    {
        #region Fields

        #endregion
        #region Constructors
        public GetModular()
        {

        }
        #endregion
        #region Properties
        #endregion
        #region Methods
        public static void GetTransformsInChildren(Transform finParent, string[] finName, ICollection<Transform> finTrans)
        {
            // The parent is tested with Unity's bool conversion, so a destroyed Transform counts
            // as missing; names that Find cannot resolve are skipped.
            if (!finParent || finName == null || !finName.Any())
            {
                return;
            }

            if (finTrans == null)
            {
                finTrans = new List<Transform>();
            }

            for (int i = 0, length = finName.Length; i < length; i++)
            {
                Transform tran = finParent.Find(finName[i]);
                if (tran == null)
                {
                    continue;
                }
                finTrans.Add(tran);
            }
        }

        public static void GetTransformInChild(Transform tran, IList<string> listName, IList<Transform> trans)
        {
            if (tran == null || listName == null || !listName.Any())
            {
                return;
            }

            // The walk checks each node before its children and stops once trans holds as many
            // items as listName has names, counting items already in trans before the call; e.g.
            // names {"A","B"} end the search after the second match.
            if (trans.Count >= listName.Count)
            {
                return;
            }

            if (listName.Contains(tran.name))
            {
                trans.Add(tran);
            }

            for (int i = 0; i < tran.childCount; i++)
            {
                GetTransformInChild(tran.GetChild(i), listName, trans);
            }
        }

        /// <summary>
        /// Gets the tween Pos form inchild.
        /// </summary>
        public static void GetTweenPosFormInchild(Transform tran, IList<string> listName, IList<TweenPosition> tweens)
        {
            if (tran == null || listName == null || !listName.Any())
            {
                return;
            }

            List<Transform> finTran = new List<Transform>();
            GetTransformInChild(tran, listName, finTran);
            if (!finTran.Any())
            {
                return;
            }
            // Only matched transforms that carry a TweenPosition component are appended to tweens.
            for (int i = 0, length = finTran.Count; i < length; i++)
            {
                TweenPosition tween = finTran[i].GetComponent<TweenPosition>();
                if (tween == null)
                {
                    continue;
                }
                tweens.Add(tween);
            }


        }


        #endregion
    }
}
