using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Any.Helper
{
    /// <summary>
    /// JSON to and from objects (Newtonsoft.Json), and paging of DataSets.
    /// </summary>
    public static class ConvertHelper
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new PropertyFirstResolver()
        };

        /// <summary>
        /// The object as JSON. The models keep public fields "_X" beside their properties "X"; such
        /// a field is left out, so every value is written once, under the property's name.
        /// </summary>
        public static string GetJsonFromObject<T>(T result)
        {
            return JsonConvert.SerializeObject(result, Settings);
        }

        /// <summary>
        /// The object read from JSON (null for empty text).
        /// </summary>
        public static T GetObjectFromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>
        /// One page (pageIndex from 0) of the first table, after the row filter and sort (DataView
        /// syntax, either may be empty); recordCount gets the number of rows that passed the filter.
        /// </summary>
        public static DataSet GetPagingFromDataSet(DataSet data, int pageIndex, int pageSize, string filter, string order, ref int recordCount)
        {
            DataView view = new DataView(data.Tables[0], filter ?? string.Empty, order ?? string.Empty, DataViewRowState.CurrentRows);
            recordCount = view.Count;
            DataTable page = data.Tables[0].Clone();
            long first = (long)Math.Max(0, pageIndex) * pageSize;
            for (long i = first; i < view.Count && i < first + pageSize; i++)
            {
                page.ImportRow(view[(int)i].Row);
            }
            DataSet result = new DataSet();
            result.Tables.Add(page);
            return result;
        }

        private sealed class PropertyFirstResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = base.GetSerializableMembers(objectType);
                return members.FindAll(delegate (MemberInfo member)
                {
                    return !(member is FieldInfo && member.Name.StartsWith("_")
                        && null != objectType.GetProperty(member.Name.Substring(1), BindingFlags.Public | BindingFlags.Instance));
                });
            }
        }
    }
}
