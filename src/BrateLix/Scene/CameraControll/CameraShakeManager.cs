/*
 * Sends skill-step shake requests to a CameraShake component on the current battle camera.
 * SetCamera must be called first; until then, Play does nothing.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 震屏：技能步骤按配置（次数、方式、幅度、时长）震动战斗相机
    /// </summary>
    public class CameraShakeManager
    {
        private static readonly CameraShakeManager _instance = new CameraShakeManager();
        public static CameraShakeManager Instance { get { return _instance; } }

        private CameraShake _shake;

        /// <summary>
        /// 设置要震动的相机（场景创建相机时调用）
        /// </summary>
        public void SetCamera(Transform cameraTrans)
        {
            // Reuses an existing component, so calling SetCamera again on the same camera does not
            // add a second shaker.
            _shake = cameraTrans.GetComponent<CameraShake>();
            if (_shake == null)
            {
                _shake = cameraTrans.gameObject.AddComponent<CameraShake>();
            }
        }

        /// <summary>
        /// 震屏：shakemod 为 0 不震；1 上下，2 左右，3 前后，其他斜向；
        /// 同一技能的震动未结束时不重新开始（一次打中多个目标只震一次）
        /// </summary>
        public void Play(int shakecount, int shakemod, float amplitude, float shaketime, int skillId)
        {
            // A non-positive duration or zero amplitude also skips the shake. A negative amplitude
            // still plays, with the direction flipped.
            if (_shake == null || shakemod == 0 || shaketime <= 0f || amplitude == 0f)
            {
                return;
            }
            // A count below 1 is raised to 1, so at least one full cycle plays.
            _shake.Play(Mathf.Max(shakecount, 1), shakemod, amplitude, shaketime, skillId);
        }
    }
}
