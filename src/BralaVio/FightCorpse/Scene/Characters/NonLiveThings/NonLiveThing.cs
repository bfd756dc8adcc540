/**
 * 非生命对象
 * 
 * */

using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.Friend;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Characters.NonLiveThings
{
	/// <summary>
	/// Adds nothing to Character, so all of its behaviour comes from the base class.
	/// </summary>
	public class NonLiveThing : Character
	{
		public NonLiveThing()
		{
		}
	}
}
