/*
 * Holds one symbol row of a sign, keyed by SignId and SubId, and orders rows with CompareTo.
 */
namespace DalveVex
{
	/// <summary>
	/// DbIswas テーブルの1つのレコードに相当。
	/// </summary>
	public class DbIswa
	{
		public int SignId { get; set; }
		public int SubId { get; set; }
		public string Sign { get; set; }
		public string Sss { get; set; }
		public int PosX { get; set; }
		public int PosY { get; set; }
		public int Hand { get; set; }
		public int ChangeableHand { get; set; }
		public int TurnableArrow { get; set; }
		public int ModifiableArrow { get; set; }

		public DbIswa()
		{
			// Sss starts as an empty string because CompareTo calls Sss.CompareTo.
			Sign = "";
			Sss = "";
		}

		/// <summary>
		/// Orders by Sss, then by integer differences of position, hand and arrow fields. SignId,
		/// SubId and Sign are not compared, so rows from different signs can tie.
		/// </summary>
		public int CompareTo(DbIswa other)
		{
			int ret;
			if ((ret = Sss.CompareTo(other.Sss)) != 0) return ret;
			if ((ret = PosX - other.PosX) != 0) return ret;
			if ((ret = PosY - other.PosY) != 0) return ret;
			if ((ret = Hand - other.Hand) != 0) return ret;
			if ((ret = ChangeableHand - other.ChangeableHand) != 0) return ret;
			if ((ret = ModifiableArrow - other.ModifiableArrow) != 0) return ret;
			return TurnableArrow - other.TurnableArrow;
		}
	}
}
