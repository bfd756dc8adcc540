/*
 * Attaches effects to named child transforms of this object when it starts. Awake creates the name
 * arrays and result lists only when they are still null. Start collects matching children of both
 * name groups through GetModular. When both groups have a match, it instantiates an effect named
 * after each transform in the first group and parents the effect to that transform.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Resources;
using BralaVio.FightCorpse.Utils;
using System;
using System.Linq;

public class StartWndEffect : MonoBehaviour
{
    private String[] _finTranName;
    private String[] _finPartTranName;
    private List<Transform> _finTransforms;
    private List<Transform> _finParTransforms;

    void Awake()
    {
        if (_finTranName == null)
        {
            _finTranName = new string[] { "dihuo", "zibaoyan" };
        }
        if (_finTransforms == null)
        {
            _finTransforms = new List<Transform>();
        }

        if (_finPartTranName == null)
        {
            _finPartTranName = new string[] { "nvhaiyanjing1", "paotaiyan1", "paotaiyan2" };
        }
        if (_finParTransforms == null)
        {
            _finParTransforms = new List<Transform>();
        }


    }
    void Start()
    {
        GetModular.GetTransformsInChildren(transform, _finTranName, _finTransforms);
        GetModular.GetTransformsInChildren(transform, _finPartTranName, _finParTransforms);
        // Nothing is attached unless both groups found at least one child; here the second group
        // is used only for this check.
        if (!_finTransforms.Any() || !_finParTransforms.Any())
        {
            return;
        }
        for (int i = 0, j = _finTransforms.Count; i < j; i++)
        {
            GameObject effectObj = ResourcesManager.Instance.InstantiateEffect(_finTransforms[i].name, Vector3.zero);
            // Parented with worldPositionStays false so the effect sits at the child's origin. The
            // dihuo effect is scaled 250 on each axis, and the others keep unit scale.
            effectObj.transform.SetParent(_finTransforms[i], false);
            effectObj.transform.localEulerAngles = Vector3.zero;
            effectObj.transform.localScale = _finTransforms[i].name.Equals("dihuo") ? new Vector3(250f, 250f, 250f) : Vector3.one;
        }
    }

}
