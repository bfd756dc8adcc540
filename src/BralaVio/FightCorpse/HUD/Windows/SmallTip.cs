/*
 * Destroys its own GameObject five seconds after Start through Invoke by method name, so the
 * string passed must match the Destory method.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SmallTip : MonoBehaviour
	{
		public UILabel labMessage;

		public SmallTip()
		{
		}

		private void Start()
		{
			base.Invoke("Destory", 5f);
		}

		private void Destory()
		{
			Object.Destroy(base.gameObject);
		}
	}
}
