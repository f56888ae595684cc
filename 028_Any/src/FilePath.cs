using System;

namespace Any
{
    /// <summary>
    /// 文件路径
    ///</summary>
    [Serializable]
    public class FilePath
    {

        /// <summary>
        /// 构造
        /// </summary>
        public FilePath() { }

        /// <summary>
        /// 构造
        /// </summary>
        public FilePath(string path) {

            // PathTreeJson and PathTreeKey stay null with this constructor.
            this.Path = path;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public FilePath(string path, string pathTreeJson, string pathTreeKey) {

            // All three values are stored as passed, with no check that the key matches the JSON.
            this.Path = path;
            this.PathTreeJson = pathTreeJson;
            this.PathTreeKey = pathTreeKey;

        }


        #region 对外输出
        /// <summary>
        /// 路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// PathTreeJson
        /// </summary>
        public string PathTreeJson { get; set; }

        /// <summary>
        /// PathTreeKey
        /// </summary>
        public string PathTreeKey { get; set; }
        #endregion


    }

}
