namespace Com_Product
{
    public interface IProductPermit
    {
        /// <summary>
        /// 浏览权限
        /// </summary>
        bool Browse();

        /// <summary>
        /// 发布权限
        /// </summary>
        bool Create();

        /// <summary>
        /// 审批权限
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
        /// 产品总量
        /// </summary>
        bool ProductSize(int productTotalSize);

        /// <summary>
        /// 分类数量
        /// </summary>
        bool ProductSort(string productSort);
    }
}
