/*
 * A BaseWindow subclass adding no members; all behaviour is inherited.
 */
using UnityEngine;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class LockHomeWindow : BaseWindow
	{
		public LockHomeWindow ()
		{
		}
	}
}
