namespace Com_Disk {
    /// <summary>
    /// 权限控制接口
    /// </summary>
    internal interface IDiskPermit {
        /// <summary>
        /// 是否允许查看
        /// </summary>
        /// <returns></returns>
        bool Browse();
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <returns></returns>
        bool CreateFolder();
        /// <summary>
        /// 是否允许上传文件
        /// </summary>
        /// <returns></returns>
        bool Upload();
        /// <summary>
        /// 编辑文件
        /// </summary>
        /// <returns></returns>
        bool Modify();
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <returns></returns>
        bool Delete();
        /// <summary>
        /// 上传文件阀值限制
        /// </summary>
        /// <param name="size">阀值</param>
        /// <returns></returns>
        bool UploadSize(int size);
        /// <summary>
        /// 在指定文件下，创建文件夹。如果存在文件夹名一样，就不会创建成功
        /// </summary>
        /// <param name="folder">指定文件夹名</param>
        /// <returns></returns>
        bool UploadFolder(string folder);
    }
}
