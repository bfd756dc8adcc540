/*
 * Animates a character's face by switching between six face meshes under the model's face bone,
 * showing one at a time or none for the neutral look. Start loads the meshes and their materials
 * from the role config. FixedUpdate plays random idle expressions on a timer. The attack, hurt and
 * victory methods stop that timer and show a fixed face.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.State;
using UnityEngine;
using BrateLix.Datas.VOs;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.VO;
using BrateLix.Resources;
using BralaVio.FightCorpse.Configs;

using BralaVio.FightCorpse.Global;

namespace BralaVio.FightCorpse.Scene.State
{
    public class PlayerFaceState : BaseCharacterState
    {
        public int career = 0;
        private Animator _animator;
        private float preTime = 0f;
        private Transform faceTr = null;
        private Transform[] faceList = new Transform[6];

        void Awake()
        {
            faceTr = this.transform.FindChild("root/Bip001/Bip001 Pelvis/Bip001 Spine/b_h/face");
            if (faceTr != null)
            {
                faceTr.localScale = Vector3.one * 0.9f;
            }
        }

        void Start()
        {
            if (faceTr != null)
            {
                BralaVio.FightCorpse.VO.Role.RoleVO role = RoleBasicConfig.Instance.GetBasicRoleById(career);
                for (int i = 0; i < 6; i++)
                {
                    // Children and materials are found by suffixing the index, so slot 3 looks for
                    // modelId plus "_03" and loads the material named texture plus "_03", then "_"
                    // and the map resource id.
                    Transform face = faceTr.FindChild(role.bodyUp.modelId + "_0" + i);
                    faceList[i] = face;
                    ChangeMaterial(face, role.bodyUp.texture + "_0" + i);
                }
                preTime = Time.time + Random.Range(1f, 2f);
                NormalFace();
            }
        }

        void FixedUpdate()
        {
            // A positive preTime arms the timer. When it passes, one of faces 0 to 4 is shown, any
            // pending reset is replaced by one due 0.4 to 1 s later, and the next expression is
            // due in 1 to 5 s.
            if (preTime > 0f && preTime < Time.time)
            {
                SetValue(Random.Range(0, 5));
                CancelInvoke("NormalFace");
                Invoke("NormalFace", Random.Range(0.4f, 1f));
                preTime = Time.time + Random.Range(1f, 5f);
            }
        }

        public void StopFace()
        {
            // A negative preTime fails the check in FixedUpdate, and only Start sets it positive,
            // so idle expressions stay off.
            preTime = -1f;
            NormalFace();
        }

        public void NormalFace()
        {
            SetValue(-1);
        }

        public void OnAttack()
        {
            StopFace();
            SetValue(5);
        }

        public void StopAttack()
        {
            StopFace();
            NormalFace();
        }

        public void OnHurt()
        {
            StopFace();
            SetValue(1);
        }

        public void OnVictory()
        {
            StopFace();
            SetValue(Random.Range(3, 4));
        }

        private void SetValue(int value)
        {
            foreach (Transform tr in faceList)
            {
                if (tr != null)
                {
                    tr.gameObject.SetActive(false);
                }
            }

            // -1 hides every face; any other value must index a slot whose child was found, or
            // faceList[value] is null.
            if (value > -1)
            {
                faceList[value].gameObject.SetActive(true);
            }
        }

        private void ChangeMaterial(Transform face, string name)
        {
            MeshRenderer render = face.GetComponentInChildren<MeshRenderer>();
            if (render != null)
            {
                render.castShadows = false;
                render.receiveShadows = false;
                render.useLightProbes = false;

                string matName = name;
                matName += "_" + Coefficient.Instance.MapResId;
                render.material = ResourcesManager.Instance.LoadMaterial(matName);
            }
        }
    }
}
