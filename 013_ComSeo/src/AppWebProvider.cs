using System.Collections.Generic;
using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Seo
{
    /// <summary>
    /// 站点设置 数据访问: the site's one settings row (id 1) and the site's loaded copy of it
    /// (GlobalContext.SysSetting).
    /// </summary>
    public class AppWebProvider
    {
        /// <summary>
        /// The settings row, or null while the site has none. While the site has no settings
        /// loaded, the row becomes the loaded copy.
        /// </summary>
        public CompanySetting GetCompanySetting()
        {
            List<CompanySetting> list = new ORMManager().FindBy<CompanySetting>(DBSource.Setting, Expression.WhereKeyEqual(1), null);
            CompanySetting setting = 0 == list.Count ? null : list[0];
            GlobalContext context = new GlobalContext();
            if (null == context.SysSetting && null != setting)
            {
                context.SysSetting = setting;
            }
            return setting;
        }

        /// <summary>
        /// Writes the settings over the stored row of the same id; on success they become the
        /// site's loaded copy. False when there is no such row.
        /// </summary>
        public bool UpdateCompanySetting(CompanySetting sysSetting)
        {
            if (1 != new ORMManager().Update<CompanySetting>(DBSource.Setting, sysSetting))
            {
                return false;
            }
            new GlobalContext().SysSetting = sysSetting;
            return true;
        }
    }
}
