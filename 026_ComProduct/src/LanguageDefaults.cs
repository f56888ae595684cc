/// <summary>
/// Has only an empty constructor and holds no state.
/// </summary>
internal sealed class LanguageDefaults
{
     /// <summary>
     /// 构造函数
     /// </summary>
     public LanguageDefaults()
     {
     }
}
