namespace Com_Article
{
	/// <summary>
	/// 权限接口
	/// </summary>
	public interface IArticlePermit
	{
		#region 权限判断方法

		/// <summary>
		/// 浏览权限
		/// </summary>
		bool Browse();

		/// <summary>
		/// 创建
		/// </summary>
		bool Create();

		/// <summary>
		/// 核实
		/// </summary>
		bool Audit();

		/// <summary>
		/// 修改权限
		/// </summary>
		bool Modify();
		/// <summary>
		/// 删除权限
		/// </summary>
		bool Delete();

		/// <summary>
		/// 文章发布大小
		/// </summary>
		bool ArticleSize(int articleTotalSize);

		/// <summary>
		/// 文章分类权限
		/// </summary>
		bool ArticleSort(string articleSort);
		#endregion
	}
}
