using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using AnyLib;


/// <summary>
/// 栏位信息集合类型
/// </summary>
sealed class EntryList : List<RecordEntry>
{
    /// <summary>
    /// 构造方法
    /// </summary>
    public EntryList() { }

    /// <summary>
    /// 依据指定的字符串构造栏位信息集合
    /// </summary>
    /// <param name="str">包含了栏位信息的字符串</param>
    public EntryList(String str)
    {
        // The input is a flat list of five-field groups in the order type, max length, column
        // name, display label, mode; commas inside a value are not escaped, so they shift every
        // later field.
        String[] strArr = str.Split(',');

        // The count of parts must be a multiple of five; a trailing partial group throws
        // IndexOutOfRangeException, and a non-numeric length throws FormatException. An empty
        // string yields one part and also throws.
        for (Int32 i = 0; i < strArr.Length; i += 5)
            this.Add(new RecordEntry(strArr[i + 2], strArr[i], Int32.Parse(strArr[i + 1]), strArr[i + 3], strArr[i + 4]));
    }
}



/// <summary>
/// 栏位信息类型
/// </summary>
sealed partial class RecordEntry
{
    /// <summary>
    /// 构造方法
    /// </summary>
    public RecordEntry() { }

    /// <summary>
    /// 依据指定的参数构造栏位信息
    /// </summary>
    /// <param name="columnName">栏位名</param>
    /// <param name="dBType">数据存储类型</param>
    /// <param name="udtMaxLength">自定义类型最大长度</param>
    /// <param name="displayName">展示名称</param>
    /// <param name="showChange">模式（0显示、1编辑）</param>
    public RecordEntry(String columnName, String dBType, Int32 udtMaxLength, String displayName, String showChange)
    {
        // Assignment goes through the properties declared in the other part of this partial class,
        // so any checks there apply here too.
        this.ColumnName = columnName;
        this.DBType = dBType;
        this.UdtMaxLength = udtMaxLength;
        this.DisplayName = displayName;
        this.ShowChange = showChange;
    }
    /// <summary>
    /// 栏位名字
    /// </summary>
    private String columnName = String.Empty;
    /// <summary>
    /// 栏位数据类型
    /// </summary>
    private String dbType = String.Empty;
    /// <summary>
    /// 自定义类型的最大长度
    /// </summary>
    private Int32 udtMaxLength;
    /// <summary>
    /// 展示名称
    /// </summary>
    private String displayName = StringDecoder.GetString(-1346392276);
    /// <summary>
    /// 展示类型
    /// </summary>
    private String showChange = StringDecoder.GetString(-1346392276);



}

/// <summary>
/// 下拉框数据类型
/// </summary>
sealed partial class Tag
{
    /// <summary>
    /// 构造方法
    /// </summary>
    public Tag() { }

    /// <summary>
    /// 依据指定参数构造一个下拉框数据
    /// </summary>
    /// <param name="text">文本</param>
    /// <param name="value">值</param>
    /// <param name="group">分组</param>
    public Tag(String text, String value, String group)
    {
        // Values are stored as given, including null.
        this.Text = text;
        this.Value = value;
        this.Group = group;
    }
    /// <summary>
    /// 文本
    /// </summary>
    private String text;
    /// <summary>
    /// 值
    /// </summary>
    private String value;
    /// <summary>
    /// 分组
    /// </summary>
    private String group;
}
