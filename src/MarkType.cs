namespace Eisei
{
	/// <summary>
	/// 等値線観測点データベースの箇所タイプの列挙型
	/// </summary>
	/// <remarks>
	/// 値はデータベースのと一致させる
	/// </remarks>
	public enum MarkType
	{
		/// <summary>地点</summary>
		Point = 0, 
		/// <summary>峠</summary>
		Pass = 1, 
		/// <summary>多角形の代表点</summary>
		Polygon = 2, 
		/// <summary>なし</summary>
		None = 3, 
	}
}
