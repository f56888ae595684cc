/*
 * Abstract root of the models, requiring each one to supply its create-table text.
 */
namespace Any.Model
{
    /// <summary>
    /// 数据库基类
    /// </summary>
    public abstract class DbBase
    {
        public abstract string ToCreateString();
    }

}
