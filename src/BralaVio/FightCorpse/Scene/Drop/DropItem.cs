/*
 * Base behaviour for dropped pickups. Awake tags the object with a DropItemType back-reference and
 * moves it along a short up-and-down arc over 0.6 seconds. Then, 0.1 seconds after the arc ends,
 * it starts pulling the item toward the current player on each physics step. Subclasses override
 * type, count and OnTouch. OnTouch here stops the follow and removes the item from DropManager by
 * id.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BrateLix;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene.Characters.Roles;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class DropItem : MonoBehaviour
    {
        /// <summary>
        /// Delay in seconds before a particle set up by SetParticle starts playing.
        /// </summary>
        protected const float DROPTIME = 0.8f;
        protected ItemVO vo;
        protected DropVO _dropVo;
        protected ParticleSystem particle;
        public int id = 0;
        public Transform followGo = null;
        private bool bFollow;
        public DropItem() : base()
        {
        }
        public virtual void Awake()
        {
            if (GetComponent<DropItemType>() == null)
            {
                gameObject.AddComponent<DropItemType>().classType = this;
            }
            float time = 0.6f;
            iTween.MoveTo(gameObject, iTween.Hash("path", GetPath(transform.position), "time", time, "easetype", iTween.EaseType.linear));
        
            // Following starts only after the arc ends, so MoveTowards does not fight the iTween
            // path.
            Invoke("BeginFollow", time + 0.1f);
        }
        protected Vector3[] GetPath(Vector3 vet3)
        {
            // Keeps x and z and only changes the height: from (3, 5, 4) the points are (3, 1, 4),
            // (3, 2, 4) and (3, 0, 4).
            Vector3[] path = new Vector3[3];
            path[0] = new Vector3(vet3.x, 1, vet3.z);
            path[1] = new Vector3(vet3.x, 2, vet3.z);
            path[2] = new Vector3(vet3.x, 0, vet3.z);
            return path;
        }
        protected virtual void SetParticle(string name)
        {
            // The named child must exist, since the FindChild result is dereferenced; the bool
            // test on the particle system is Unity's check for a missing or destroyed object.
            particle = transform.FindChild(name).gameObject.particleSystem;
            if (particle)
            {
                particle.Stop();
                particle.Clear();
                Invoke("PlayParticle", DROPTIME);
            }
        }
        public virtual int type
        {
            get
            {

                return 1;
            }
        }
        public virtual int count
        {
            get
            {
                if (vo != null)
                {
                    return vo.num;
                }
                return 0;
            }
        }
        public virtual DropVO dropVo
        {
            set
            {
                _dropVo = value;
            }
            get
            {
                return _dropVo;
            }
        }
        public virtual ItemVO itemVo
        {
            set
            {
                vo = value;
            }
            get
            {
                return vo;
            }
        }
        protected virtual void PlayParticle()
        {
            if (particle)
            {
                particle.Play();
            }
        }
        public virtual void OnTouch(Vector3 vet3)
        {
            followGo = null;
            bFollow = false;
            DropManager.Instance.RemoveDropItem(id);
        }
        private void BeginFollow()
        {
            followGo = SceneManager.Instance.CurrentSence.Player.transform;
            bFollow = true;
        }
        void FixedUpdate()
        {
            if (followGo != null && bFollow)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so at 15 units a second
                // and a 0.02 second step the item moves 0.3 units per step, never past the
                // player's position.
                this.transform.position = Vector3.MoveTowards(this.transform.position, followGo.position, Time.deltaTime * 15);
            
            }
        }
    }
}
