using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Setting
{
    /// <summary>
    /// 系统配置 数据访问: the site's one settings row (id 1) of system_company_setting.
    /// </summary>
    public class SettingDal
    {
        /// <summary>
        /// The settings row, or null while the site has none.
        /// </summary>
        public CompanySetting GetModel()
        {
            List<CompanySetting> list = new ORMManager().FindBy<CompanySetting>(DBSource.Default, Expression.WhereKeyEqual(1), null);
            return 0 == list.Count ? null : list[0];
        }

        /// <summary>
        /// Writes the settings over the stored row of the same id. The values the settings form
        /// does not carry (site start time, template, mail server and registration settings) are
        /// taken from the stored row, onto the object too, so neither the row nor the object
        /// loses them. False when there is no such row.
        /// </summary>
        public bool Update(CompanySetting objCompanySetting)
        {
            IORM orm = new ORMManager();
            List<CompanySetting> list = orm.FindBy<CompanySetting>(DBSource.Default, Expression.WhereKeyEqual(objCompanySetting.Id), null);
            if (0 == list.Count)
            {
                return false;
            }
            CompanySetting stored = list[0];
            objCompanySetting.CompanySiteStartTime = stored.CompanySiteStartTime;
            objCompanySetting.TemplateId = stored.TemplateId;
            objCompanySetting.EmailServer = stored.EmailServer;
            objCompanySetting.EmailServerPort = stored.EmailServerPort;
            objCompanySetting.EmailPassport = stored.EmailPassport;
            objCompanySetting.EmailPassword = stored.EmailPassword;
            objCompanySetting.EmailAdress = stored.EmailAdress;
            objCompanySetting.EmailIsSsl = stored.EmailIsSsl;
            objCompanySetting.RegistType = stored.RegistType;
            objCompanySetting.ForbidRegistWord = stored.ForbidRegistWord;
            return 1 == orm.Update<CompanySetting>(DBSource.Default, objCompanySetting);
        }
    }
}
