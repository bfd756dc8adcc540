/*
 * Plays a boss entrance. After Play, the panel waits one second, then shrinks the round emblem
 * from triple size to normal in 0.2 s. It then widens a clipping panel every 0.01 s to reveal the
 * line, and finally fades the boss name in. Each step starts the next through Invoke by method
 * name, so renaming BossAppear, ShowLine or LineMove breaks the chain without an error.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BoosAppearPanel : GameBehaviour
    {
        public GameObject round;
        public GameObject line;
        public UILabel nameLab;
        public UIPanel panel;

        private int times;
        private Vector3 vet3 = Vector3.one;
        /// <summary>
        /// Clip region as (centre x, centre y, width, height); only x and width change, and height
        /// stays 60.
        /// </summary>
        private Vector4 vet4 = new Vector4(0,0,0,60);
        private int speed = 10;
        private float len;

        string _bossName = string.Empty;

        private void Start()
        {
            vet3.y = 100f;
            transform.localPosition = vet3;

            line.SetActive(false);
            round.SetActive(false);
            nameLab.gameObject.SetActive(false);

        }
        public void Play(string bossName)
        {
            _bossName = bossName;
            this.Invoke("BossAppear", 1f);
        }

        private void BossAppear()
        {
            round.SetActive(true);

            nameLab.text = _bossName;
            vet3.x = vet3.y = 3f;
            round.transform.localScale = vet3;
            vet3.x = vet3.y = 1;
            TweenScale.Begin(round, 0.2f, vet3);
            Invoke("ShowLine", 0.2f);
        }

        private void ShowLine()
        {
            InvokeRepeating("LineMove", 0, 0.01f);
            line.SetActive(true);
        }

        private void LineMove()
        {
            // Width grows by 10 per tick with the centre at minus half the width, so the visible
            // strip spans from -width to 0. At tick 30 the width is 300, covering -300..0, and the
            // check below stops the repeat.
            len = speed * times;
            vet4.z = len;
            vet4.x = -len * 0.5f;
            panel.baseClipRegion = vet4;
            
            
            if ((speed * times) >= 300)
            {
                CancelInvoke("LineMove");
                ShowName();
                nameLab.gameObject.SetActive(true);
            }
            times++;
            

        }

        private void ShowName()
        {
            TweenAlpha.Begin(nameLab.gameObject, 0, 0);
            TweenAlpha.Begin(nameLab.gameObject, 0.1f, 1);
        }

        public void Skip()
        {
        }
    }
}
