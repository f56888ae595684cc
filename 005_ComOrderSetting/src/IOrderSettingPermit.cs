/*
 * Permission checks for viewing and saving order settings.
 */
using Any.Model;
using Any.Com;
using Any.Engine;

namespace Com_OrderSetting
{
    public interface IOrderSettingPermit
    {
        bool Browse();

        bool Save();
    }
}
