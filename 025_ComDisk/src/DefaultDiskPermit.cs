/*
 * Sealed concrete permit that inherits every all-true answer from DiskPermitBase.
 */
using Com_Disk;

/// <summary>
/// IDisk权限接口默认全部设置为权限通行
/// </summary>
sealed partial class DefaultDiskPermit : DiskPermitBase
{
    public DefaultDiskPermit()
    {
    }
}
