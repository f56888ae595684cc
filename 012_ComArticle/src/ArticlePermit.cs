namespace Com_Article
{
	/// <summary>
	/// 用户权限类型
	/// </summary>
	public class ArticlePermit : IArticlePermit
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ArticlePermit()
		{
		}

		#region 权限判断方法

		/// <summary>
		/// 浏览权限
		/// </summary>
		public bool Browse()
		{
			return true;
		}

		/// <summary>
		/// 创建
		/// </summary>
		public bool Create()
		{
			return true;
		}

		/// <summary>
		/// 核实权限
		/// </summary>
		public bool Audit()
		{
			return true;
		}

		/// <summary>
		/// 修改权限
		/// </summary>
		public bool Modify()
		{
			return true;
		}

		/// <summary>
		/// 删除权限
		/// </summary>
		public bool Delete()
		{
			return true;
		}

		/// <summary>
		/// 文章发布大小
		/// </summary>
		public bool ArticleSize(int articleTotalSize)
		{	
			return true;
		}
	
		/// <summary>
		/// 文章分类权限
		/// </summary>
		public bool ArticleSort(string articleSort)
		{
			return true;
		}

		#endregion
	}
}
