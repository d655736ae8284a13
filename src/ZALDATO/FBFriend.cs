/*
 * One Facebook friend, stored as id, name and score; lstAllFriend is a single static list shared
 * by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATO{
	public class FBFriend
	{
		public string fbID { get; set; }
		public string fbName { get; set; }
		public int fbScore { get; set; }
		public static List<FBFriend> lstAllFriend;
	}
}
