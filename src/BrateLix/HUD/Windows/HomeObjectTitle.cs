/*
 * Shows a title label that is made transparent on awake and, 0.3 s after start, fades to full
 * opacity over one second. Setting isNotice toggles the badge object and enables or disables the
 * object's TweenScale.
 */
namespace BrateLix.HUD.Windows
{
	using UnityEngine;
	/// <summary>
	/// 显示Title
	/// </summary>
	public class HomeObjectTitle : BaseWindow
	{
		public UILabel txtTitle;
		public GameObject noticeGo;

		private bool _isNotice;

		[HideInInspector]
		public bool isNotice
		{
			get
			{
				return _isNotice;
			}
			set
			{
				_isNotice = value;
				noticeGo.SetActive(_isNotice);
				GetComponent<TweenScale>().enabled = _isNotice;
			}
		}

		/// <summary>
		/// 实现函数
		/// </summary>
		public override void OnAwake()
		{
			TweenAlpha.Begin(gameObject, 0, 0);
			base.OnAwake();
		}

		/// <summary>
		/// 实现开始
		/// </summary>
		public override void OnStart()
		{
			noticeGo.SetActive(_isNotice);
			base.OnStart();
			Invoke("AlphaShow", 0.3f);
		}

		private void AlphaShow()
		{
			TweenAlpha.Begin(gameObject, 1, 1);
		}

		
	}
}
