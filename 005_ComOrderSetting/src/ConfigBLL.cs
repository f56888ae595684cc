using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_OrderSetting
{
    /// <summary>
    /// The shop's payment settings: one PaySetting row (Id 1) in the main source, where Install
    /// creates the table.
    /// </summary>
    internal class ConfigBLL
    {
        /// <summary>Row 1, or null while nothing has been saved.</summary>
        public PaySetting GetPaySetting()
        {
            List<PaySetting> list = new ORMManager().FindBy<PaySetting>(DBSource.Main, Expression.WhereKeyEqual(1), null);
            return 0 == list.Count ? null : list[0];
        }

        /// <summary>Writes the setting over row 1, or adds the row while there is none.</summary>
        public bool SavePaySetting(PaySetting paySetting)
        {
            IORM orm = new ORMManager();
            if (null == GetPaySetting())
            {
                return 0 < orm.Save(DBSource.Main, paySetting);
            }
            paySetting.Id = 1;
            return 0 < orm.Update(DBSource.Main, paySetting);
        }
    }
}
