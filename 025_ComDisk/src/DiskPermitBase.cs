namespace Com_Disk {
/// <summary>
/// IDisk权限接口默认全部设置为权限通行
/// </summary>
class DiskPermitBase : Com_Disk.IDiskPermit
{
    public DiskPermitBase()
    {
    }
    #region IDiskPermit 成员
    /// <summary>
    /// 表示对于文件有可读权限
    /// </summary>
    /// <returns>可读</returns>
    public bool Browse()
    {
        // Every permission here returns true, so callers using this base directly grant all
        // actions.
        return true;
    }
    /// <summary>
    /// 表示对于文件有可写权限
    /// </summary>
    /// <returns>可写</returns>
    public bool CreateFolder()
    {
        return true;
    }
    /// <summary>
    /// 表示对于文件有可上传权限
    /// </summary>
    /// <returns>可上传</returns>
    public bool Upload()
    {
        return true;
    }
    /// <summary>
    /// 表示对于文件有可编辑权限
    /// </summary>
    /// <returns>可编辑</returns>
    public bool Modify()
    {
        return true;
    }
    /// <summary>
    /// 表示对于文件有可删除权限
    /// </summary>
    /// <returns>可删除</returns>
    public bool Delete()
    {
        return true;
    }
    /// <summary>
    /// 表示对于文件有可上传的阀值
    /// </summary>
    /// <returns>允许上传文件大小</returns>
    public bool UploadSize(int size)
    {
        // The size argument is ignored; any upload size is accepted.
        return true;
    }
    /// <summary>
    /// 在指定文件下，创建文件夹。如果存在文件夹名一样，就不会创建成功
    /// </summary>
    /// <param name="folder">指定文件夹名</param>
    /// <returns></returns>
    public bool UploadFolder(string folder)
    {
        // Always true, whether or not the folder name already exists.
        return true;
    }
    #endregion
}
}
