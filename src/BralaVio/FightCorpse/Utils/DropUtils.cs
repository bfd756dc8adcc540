/*
 * Picks items from drop tables fetched through DropManager, either by id, by weighted chance, or
 * as random subsets. Each GetDropVO variant clones the stored DropVO, gives the clone a new item
 * list, and adds the items whose ids were chosen, in the table's order. One static System.Random,
 * created on first use, supplies all the randomness.
 */
using System; 
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Common;



namespace BralaVio.FightCorpse.Utils
{
	public class DropUtils
	{
		private static System.Random ran;

		public DropUtils ()
		{
		}

		/// <summary>
		/// 按序号取实物掉落物
		/// </summary>
		/// <returns>掉落物信息</returns>
		/// <param name="drop">掉落库信息</param>
		/// <param name="id">掉落物的序号</param>
		public static ItemVO DropItem(DropVO drop, int id)
		{
			if (drop == null)
				return null;
			
			// Returns the first item whose id matches, or null when none does.
			foreach (ItemVO item in drop.items)
			{
				/** 直接以序号获取所需掉落物 **/
				if(item.id == id)
					return item;
			}
			return null;
		}


		/***
		 * 
		 * id:掉落库ID
		 * 随机选择3个掉落物
		 * 
		 * 
		 */
		public static DropVO GetDropVO(int id){
			DropVO dropvo = DropManager.Instance.GetDropVOById(id);
			if (dropvo != null)
			{
				DropVO drop = dropvo.Clone (); 
				drop.items = new List<ItemVO> ();
				List<int> ids = getDids (dropvo);
				foreach (ItemVO item in dropvo.items)
				{
					for (int i = 0; i<ids.Count; i++) {
						if(item.id == ids[i]){
							drop.items.Add(item);
						}
					}
				}
				return drop;			
			}
			return null;			
		}


		/***
		 * id:掉落库ID
		 * middle:按照该序列号分割成两部分
		 * 必得其中一部分的ID，后面的部分随机选着几个ID
		 * 
		 * */
		public static DropVO GetDropVO(int id, int middle)
		{
			return GetDropVO(id, middle, 2);
		}

		public static DropVO GetDropVO(int id, int middle, int size)
		{
			DropVO dropvo = DropManager.Instance.GetDropVOById(id);
			if (dropvo != null)
			{
				DropVO drop = dropvo.Clone ();
				drop.items = new List<ItemVO> ();
				List<int> ids = getDids (dropvo, middle, size);
				foreach (ItemVO item in dropvo.items)
				{
					for (int i = 0; i<ids.Count; i++) {
						if(item.id == ids[i]){
							drop.items.Add(item);
						}
					}
				}
				return drop;			
			}
			return null;			
		}


		/***
		 * 
		 * 按照所需ID进行取数据
		 */
		public static DropVO GetDropVO(int id, string[] ids){
			DropVO dropvo = DropManager.Instance.GetDropVOById(id);
			if (dropvo != null)
			{
				DropVO drop = dropvo.Clone ();
				drop.items = new List<ItemVO> ();
				foreach (ItemVO item in dropvo.items)
				{
					for (int i = 0; i<ids.Length; i++) {
						// Each id string is parsed with int.Parse, so a non-numeric entry throws
						// FormatException.
						if(item.id == int.Parse(ids[i])){
							drop.items.Add(item);
						}
					}
				}
				return drop;			
			}
			return null;			
		}
		
		/// <summary>
		/// 获得转轮vo， 大转盘
		/// </summary>
		/// <returns>获得转轮</returns>
		/// <param name="id">掉落库ID</param>
		public static DropVO GetRotaryVO(int id, int size)
		{
			if(ran == null)
				ran = new System.Random();
			
			// The wheel table is read in blocks of eight: with size 3, round is 0, 8 or 16, so the
			// table must hold at least size times eight items.
			int round = ran.Next(0, size)*8;
			
			DropVO dropvo = DropManager.Instance.GetDropVOById(id);
			if (dropvo != null)
			{
				DropVO drop = dropvo.Clone (); 
				drop.items = new List<ItemVO> ();
				
				ItemVO item = null;
				int rate = ran.Next(0, 10000);
				
				int pre = 0;
				for (int i= round; i < round+8; i++)
				{
					item = dropvo.items[i];
					
					// Cumulative windows out of 10000: with probabilities 5000, 3000 and 2000 and
					// a rate of 6500, only the second item, window 5000 to 7999, gets isdrop true.
					item.isdrop = pre <= rate && rate < pre + item.probability;
					pre += item.probability;
					drop.items.Add(dropvo.items[i]);
				}
				
				return drop;			
			}
	
			
			return null;			
		}
		
		public static List<int> getDids(DropVO dropvo){
			List<int> ids = new List<int>();
			List<int> items  = new List<int> ();
			for (int i = 0; i < dropvo.items.Count; ++i)
			{
				ItemVO item = dropvo.items[i];
				if(item != null)
					ids.Add(item.id);
			}
			if(ran == null)
				ran = new System.Random();
			// Three distinct ids are drawn by removing each pick from the pool; the table needs at
			// least three non-null items, since drawing from an empty list throws.
			for (int i = 0; i < 3; ++i)
			{
				int size = ran.Next(0, ids.Count);
				size = ids[size];
				items.Add(size);
				ids.Remove(size);
			}
			return items;
		}

		private static List<int> getDids(DropVO dropvo, int middle, int size){
			List<int> ids = new List<int>();
			List<int> more  = new List<int> ();
			List<int> items = new List<int> ();
			for (int i = 0; i < dropvo.items.Count; ++i)
			{
				ItemVO item = dropvo.items[i];
				if(item != null){
					if(item.id <= middle){
						ids.Add(item.id);
					}else{
						more.Add(item.id);
					}
				}
			}
			if(ran == null)
				ran = new System.Random();
			// One id is drawn from those at or below middle, then size distinct ids from those
			// above it; both groups need enough entries, or indexing throws.
			int index = ran.Next(0, ids.Count);
			index =ids[index];
			items.Add(index);
			for (int j = 0; j < size; j++)
			{
				index = ran.Next(0, more.Count);
				index =more[index];
				items.Add(index);	
				more.Remove(index);
			}
			return items;
		}

		/// <summary>
		/// 根据权重随机取实物掉落物
		/// </summary>
		/// <returns>掉落物信息</returns>
		/// <param name="drop">掉落库信息</param>
		public static ItemVO DropItem(DropVO drop)
		{
			if (drop == null)
			{
				return null;
			}
			
			if (ran == null)
				ran = new System.Random();
			
			// Two rolls: a value from 0 to 99 below droppro decides whether anything drops, so
			// droppro 30 gives 30%. A second value below basepro then picks the item: with
			// probabilities 20, 50 and 30, a roll of 60 lands in 20 to 69 and returns the second
			// item, and a roll past the sum returns null.
			int value = ran.Next(0, 100);
			if (value < drop.droppro)
			{
				/***基数*/
				value = ran.Next(0, drop.basepro);
				int start;
				int end = 0;
				foreach (ItemVO item in drop.items)
				{
					/** 超过了物品的概率取值范围优化掉 **/
					start = end;
					end += item.probability;
					if(start <= value && value < end)
					{
						return item;
					}
				}
			}
			return null;
		}
	}
}
