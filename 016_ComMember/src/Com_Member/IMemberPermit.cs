namespace Com_Member
{
  /// <summary>
  /// Each check returns true only when the current caller may perform that role-management action.
  /// </summary>
  public interface IMemberPermit
  {
    /// <summary>
    /// 浏览角色信息
    /// </summary>
    bool Browse();
    /// <summary>
    /// 创建角色
    /// </summary>
    bool CreateRole();
    /// <summary>
    /// 修改角色
    /// </summary>
    bool ModifyRole();
    /// <summary>
    /// 给角色授权
    /// </summary>
    bool Audit();
    /// <summary>
    /// 修改用户角色
    /// </summary>
    bool Modify();
    /// <summary>
    /// 删除用户角色
    /// </summary>
    bool Delete();
  }
}
