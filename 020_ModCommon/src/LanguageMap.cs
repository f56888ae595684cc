/*
 * Builds two keyed text tables, one holding Chinese texts and one for English, where each entry
 * pairs an identifier string such as "I33" or "C56" with a value string. It then publishes one of
 * the two tables through a static field. The constructor that takes a project code fills both
 * tables on every call. A switch on the upper-cased code then points the static field at one of
 * them, and any code other than "EN" falls to the Chinese table. Because the field is static, each
 * such construction replaces the active table for every instance. GetList on any instance,
 * including one made with the parameterless constructor, returns whatever the most recent
 * constructor selected.
 */
using System;
using Any.Engine;

/// <summary>
/// An instance only owns the two tables it builds. The static _List is the only thing read back
/// out, so an instance matters mainly for the table it hands over to that field when it is
/// constructed.
/// </summary>
sealed class LanguageMap
{
    /// <summary>
    /// Created empty by its initializer, so it exists even after the parameterless constructor.
    /// Only the project-code constructor fills it, with 126 "I" keys (I1 to I126) and 82 "C" keys
    /// (C1 to C82), each added once and in numeric order.
    /// </summary>
    LangList _LIST_CN = new LangList();
    /// <summary>
    /// Takes the same key families as the Chinese table. In the shown data its values come in three
    /// forms: an empty string, a key string (either its own key or another entry's, as I6 to "I108"
    /// and C56 to "C13"), or literal text (I12). Nothing in this class turns a key-valued entry
    /// into text, so a reader of GetList gets the key string exactly as stored.
    /// </summary>
    LangList _LIST_EN = new LangList();

    /// <summary>
    /// Shared by all instances and replaced by plain assignment in the project-code constructor, so
    /// the last construction wins. If two constructions overlap, whichever assignment runs last
    /// decides the table. Until any assignment happens, it holds the empty table created here, and
    /// GetList returns that empty table.
    /// </summary>
    static LangList _List = new LangList();

    /// <summary>
    /// Fills nothing and leaves _List untouched. Its own two tables stay empty, and it is useful
    /// only for reaching GetList after another instance has already selected a table.
    /// </summary>
    public LanguageMap() { }
    /// <summary>
    /// Builds both tables in full before looking at ProjectCode, so a call always pays for both
    /// even though only one is published. ProjectCode must not be null: ToUpper is called on it
    /// only after both regions have run, so a null argument throws a NullReferenceException at the
    /// switch and leaves _List unchanged.
    /// </summary>
    public LanguageMap(string ProjectCode)
    {
        #region CN
        // Values may carry inline markers such as <u0 /> and <u1 /> (I33, I38, I45, I51). These
        // markers are stored as plain characters inside the value, so editing a text must keep
        // them exactly as written.
        _LIST_CN.Add(new LangNode("I1", "请稍等"));
        _LIST_CN.Add(new LangNode("I2", "完成"));
        _LIST_CN.Add(new LangNode("I3", "取消"));
        _LIST_CN.Add(new LangNode("I4", "上一步"));
        _LIST_CN.Add(new LangNode("I5", "下一步"));
        _LIST_CN.Add(new LangNode("I6", "停止"));
        _LIST_CN.Add(new LangNode("I7", "选项内容不能为空！"));
        _LIST_CN.Add(new LangNode("I8", "确认执行？"));
        _LIST_CN.Add(new LangNode("I9", "确认批量修改？"));
        _LIST_CN.Add(new LangNode("I10", "选中需删除的项，其他项将被修改！"));
        _LIST_CN.Add(new LangNode("I11", "已选中"));
        _LIST_CN.Add(new LangNode("I12", "默认"));
        _LIST_CN.Add(new LangNode("I13", "设置"));
        _LIST_CN.Add(new LangNode("I14", "重置"));
        _LIST_CN.Add(new LangNode("I15", "创建"));
        _LIST_CN.Add(new LangNode("I16", "修改"));
        _LIST_CN.Add(new LangNode("I17", "删除"));
        _LIST_CN.Add(new LangNode("I18", "查看"));
        _LIST_CN.Add(new LangNode("I19", "浏览"));
        _LIST_CN.Add(new LangNode("I20", "导入"));
        _LIST_CN.Add(new LangNode("I21", "导出"));
        _LIST_CN.Add(new LangNode("I22", "调用"));
        _LIST_CN.Add(new LangNode("I23", "加载"));
        _LIST_CN.Add(new LangNode("I24", "显示"));
        _LIST_CN.Add(new LangNode("I25", "关闭"));
        _LIST_CN.Add(new LangNode("I26", "解除占用"));
        _LIST_CN.Add(new LangNode("I27", "刷新"));
        // I28 repeats the text of I3, and I29 repeats I4. I50 likewise repeats I7. These are
        // separate entries, so changing one text does not change its twin.
        _LIST_CN.Add(new LangNode("I28", "取消"));
        _LIST_CN.Add(new LangNode("I29", "上一步"));
        _LIST_CN.Add(new LangNode("I30", "搜索"));
        _LIST_CN.Add(new LangNode("I31", "返回搜索"));
        _LIST_CN.Add(new LangNode("I32", "新建文件夹"));
        // The <u0 /> marker sits inside the quotation marks here, so any text replacing it is
        // shown quoted.
        _LIST_CN.Add(new LangNode("I33", "“<u0 />”已存在！"));
        _LIST_CN.Add(new LangNode("I34", "返回工作页面"));
        _LIST_CN.Add(new LangNode("I35", "无权限执行新建文件夹，请在“授权设置”中进行设置！"));
        _LIST_CN.Add(new LangNode("I36", "页面专属的帮助说明"));
        _LIST_CN.Add(new LangNode("I37", "无专属帮助说明内容"));
        _LIST_CN.Add(new LangNode("I38", "<u0 />中不允许进行文件夹操作！"));
        _LIST_CN.Add(new LangNode("I39", "双击此处↑↑↑结束选择..."));
        _LIST_CN.Add(new LangNode("I40", "单击此处收回"));
        _LIST_CN.Add(new LangNode("I41", "路径"));
        _LIST_CN.Add(new LangNode("I42", "大小"));
        _LIST_CN.Add(new LangNode("I43", "参数设置"));
        _LIST_CN.Add(new LangNode("I44", "原执行方案不一致，创建新的执行列表会导致原本正在执行的任务被强制停止，请先返回“搜索”标签页将其先终止，然后再重新创建执行列表！"));
        // This entry carries two markers, <u0 /> and <u1 />. A replacement text for this key needs
        // both markers to keep the same shape.
        _LIST_CN.Add(new LangNode("I45", "文件的总大小超过系统限制，最大允许的大小为“<u0 />”，已超出允许范围的大小为“<u1 />”，请分批次参与活动领取后再进行领取！"));
        _LIST_CN.Add(new LangNode("I46", "一键领取中…"));
        _LIST_CN.Add(new LangNode("I47", "一键领取已全部完成"));
        _LIST_CN.Add(new LangNode("I48", "并发数量"));
        _LIST_CN.Add(new LangNode("I49", "请输入新建文件夹的名称"));
        _LIST_CN.Add(new LangNode("I50", "选项内容不能为空！"));
        _LIST_CN.Add(new LangNode("I51", "确认<u0 />？"));
        // From I52 to I126, every value in this table is empty except I108. An entry node is still
        // added for each of these keys.
        _LIST_CN.Add(new LangNode("I52", ""));
        _LIST_CN.Add(new LangNode("I53", ""));
        _LIST_CN.Add(new LangNode("I54", ""));
        _LIST_CN.Add(new LangNode("I55", ""));
        _LIST_CN.Add(new LangNode("I56", ""));
        _LIST_CN.Add(new LangNode("I57", ""));
        _LIST_CN.Add(new LangNode("I58", ""));
        _LIST_CN.Add(new LangNode("I59", ""));
        _LIST_CN.Add(new LangNode("I60", ""));
        _LIST_CN.Add(new LangNode("I61", ""));
        _LIST_CN.Add(new LangNode("I62", ""));
        _LIST_CN.Add(new LangNode("I63", ""));
        _LIST_CN.Add(new LangNode("I64", ""));
        _LIST_CN.Add(new LangNode("I65", ""));
        _LIST_CN.Add(new LangNode("I66", ""));
        _LIST_CN.Add(new LangNode("I67", ""));
        _LIST_CN.Add(new LangNode("I68", ""));
        _LIST_CN.Add(new LangNode("I69", ""));
        _LIST_CN.Add(new LangNode("I70", ""));
        _LIST_CN.Add(new LangNode("I71", ""));
        _LIST_CN.Add(new LangNode("I72", ""));
        _LIST_CN.Add(new LangNode("I73", ""));
        _LIST_CN.Add(new LangNode("I74", ""));
        _LIST_CN.Add(new LangNode("I75", ""));
        _LIST_CN.Add(new LangNode("I76", ""));
        _LIST_CN.Add(new LangNode("I77", ""));
        _LIST_CN.Add(new LangNode("I78", ""));
        _LIST_CN.Add(new LangNode("I79", ""));
        _LIST_CN.Add(new LangNode("I80", ""));
        _LIST_CN.Add(new LangNode("I81", ""));
        _LIST_CN.Add(new LangNode("I82", ""));
        _LIST_CN.Add(new LangNode("I83", ""));
        _LIST_CN.Add(new LangNode("I84", ""));
        _LIST_CN.Add(new LangNode("I85", ""));
        _LIST_CN.Add(new LangNode("I86", ""));
        _LIST_CN.Add(new LangNode("I87", ""));
        _LIST_CN.Add(new LangNode("I88", ""));
        _LIST_CN.Add(new LangNode("I89", ""));
        _LIST_CN.Add(new LangNode("I90", ""));
        _LIST_CN.Add(new LangNode("I91", ""));
        _LIST_CN.Add(new LangNode("I92", ""));
        _LIST_CN.Add(new LangNode("I93", ""));
        _LIST_CN.Add(new LangNode("I94", ""));
        _LIST_CN.Add(new LangNode("I95", ""));
        _LIST_CN.Add(new LangNode("I96", ""));
        _LIST_CN.Add(new LangNode("I97", ""));
        _LIST_CN.Add(new LangNode("I98", ""));
        _LIST_CN.Add(new LangNode("I99", ""));
        _LIST_CN.Add(new LangNode("I100", ""));
        _LIST_CN.Add(new LangNode("I101", ""));
        _LIST_CN.Add(new LangNode("I102", ""));
        _LIST_CN.Add(new LangNode("I103", ""));
        _LIST_CN.Add(new LangNode("I104", ""));
        _LIST_CN.Add(new LangNode("I105", ""));
        _LIST_CN.Add(new LangNode("I106", ""));
        _LIST_CN.Add(new LangNode("I107", ""));
        // I108 holds the same text as I6. In the English table, I6's value is the key string
        // "I108", so the two keys are linked there as well.
        _LIST_CN.Add(new LangNode("I108", "停止"));
        _LIST_CN.Add(new LangNode("I109", ""));
        _LIST_CN.Add(new LangNode("I110", ""));
        _LIST_CN.Add(new LangNode("I111", ""));
        _LIST_CN.Add(new LangNode("I112", ""));
        _LIST_CN.Add(new LangNode("I113", ""));
        _LIST_CN.Add(new LangNode("I114", ""));
        _LIST_CN.Add(new LangNode("I115", ""));
        _LIST_CN.Add(new LangNode("I116", ""));
        _LIST_CN.Add(new LangNode("I117", ""));
        _LIST_CN.Add(new LangNode("I118", ""));
        _LIST_CN.Add(new LangNode("I119", ""));
        _LIST_CN.Add(new LangNode("I120", ""));
        _LIST_CN.Add(new LangNode("I121", ""));
        _LIST_CN.Add(new LangNode("I122", ""));
        _LIST_CN.Add(new LangNode("I123", ""));
        _LIST_CN.Add(new LangNode("I124", ""));
        _LIST_CN.Add(new LangNode("I125", ""));
        _LIST_CN.Add(new LangNode("I126", ""));

        // All 82 "C" entries in this table have empty values. The keys are still registered, one
        // node per key, in numeric order.
        _LIST_CN.Add(new LangNode("C1", ""));
        _LIST_CN.Add(new LangNode("C2", ""));
        _LIST_CN.Add(new LangNode("C3", ""));
        _LIST_CN.Add(new LangNode("C4", ""));
        _LIST_CN.Add(new LangNode("C5", ""));
        _LIST_CN.Add(new LangNode("C6", ""));
        _LIST_CN.Add(new LangNode("C7", ""));
        _LIST_CN.Add(new LangNode("C8", ""));
        _LIST_CN.Add(new LangNode("C9", ""));
        _LIST_CN.Add(new LangNode("C10", ""));
        _LIST_CN.Add(new LangNode("C11", ""));
        _LIST_CN.Add(new LangNode("C12", ""));
        _LIST_CN.Add(new LangNode("C13", ""));
        _LIST_CN.Add(new LangNode("C14", ""));
        _LIST_CN.Add(new LangNode("C15", ""));
        _LIST_CN.Add(new LangNode("C16", ""));
        _LIST_CN.Add(new LangNode("C17", ""));
        _LIST_CN.Add(new LangNode("C18", ""));
        _LIST_CN.Add(new LangNode("C19", ""));
        _LIST_CN.Add(new LangNode("C20", ""));
        _LIST_CN.Add(new LangNode("C21", ""));
        _LIST_CN.Add(new LangNode("C22", ""));
        _LIST_CN.Add(new LangNode("C23", ""));
        _LIST_CN.Add(new LangNode("C24", ""));
        _LIST_CN.Add(new LangNode("C25", ""));
        _LIST_CN.Add(new LangNode("C26", ""));
        _LIST_CN.Add(new LangNode("C27", ""));
        _LIST_CN.Add(new LangNode("C28", ""));
        _LIST_CN.Add(new LangNode("C29", ""));
        _LIST_CN.Add(new LangNode("C30", ""));
        _LIST_CN.Add(new LangNode("C31", ""));
        _LIST_CN.Add(new LangNode("C32", ""));
        _LIST_CN.Add(new LangNode("C33", ""));
        _LIST_CN.Add(new LangNode("C34", ""));
        _LIST_CN.Add(new LangNode("C35", ""));
        _LIST_CN.Add(new LangNode("C36", ""));
        _LIST_CN.Add(new LangNode("C37", ""));
        _LIST_CN.Add(new LangNode("C38", ""));
        _LIST_CN.Add(new LangNode("C39", ""));
        _LIST_CN.Add(new LangNode("C40", ""));
        _LIST_CN.Add(new LangNode("C41", ""));
        _LIST_CN.Add(new LangNode("C42", ""));
        _LIST_CN.Add(new LangNode("C43", ""));
        _LIST_CN.Add(new LangNode("C44", ""));
        _LIST_CN.Add(new LangNode("C45", ""));
        _LIST_CN.Add(new LangNode("C46", ""));
        _LIST_CN.Add(new LangNode("C47", ""));
        _LIST_CN.Add(new LangNode("C48", ""));
        _LIST_CN.Add(new LangNode("C49", ""));
        _LIST_CN.Add(new LangNode("C50", ""));
        _LIST_CN.Add(new LangNode("C51", ""));
        _LIST_CN.Add(new LangNode("C52", ""));
        _LIST_CN.Add(new LangNode("C53", ""));
        _LIST_CN.Add(new LangNode("C54", ""));
        _LIST_CN.Add(new LangNode("C55", ""));
        _LIST_CN.Add(new LangNode("C56", ""));
        _LIST_CN.Add(new LangNode("C57", ""));
        _LIST_CN.Add(new LangNode("C58", ""));
        _LIST_CN.Add(new LangNode("C59", ""));
        _LIST_CN.Add(new LangNode("C60", ""));
        _LIST_CN.Add(new LangNode("C61", ""));
        _LIST_CN.Add(new LangNode("C62", ""));
        _LIST_CN.Add(new LangNode("C63", ""));
        _LIST_CN.Add(new LangNode("C64", ""));
        _LIST_CN.Add(new LangNode("C65", ""));
        _LIST_CN.Add(new LangNode("C66", ""));
        _LIST_CN.Add(new LangNode("C67", ""));
        _LIST_CN.Add(new LangNode("C68", ""));
        _LIST_CN.Add(new LangNode("C69", ""));
        _LIST_CN.Add(new LangNode("C70", ""));
        _LIST_CN.Add(new LangNode("C71", ""));
        _LIST_CN.Add(new LangNode("C72", ""));
        _LIST_CN.Add(new LangNode("C73", ""));
        _LIST_CN.Add(new LangNode("C74", ""));
        _LIST_CN.Add(new LangNode("C75", ""));
        _LIST_CN.Add(new LangNode("C76", ""));
        _LIST_CN.Add(new LangNode("C77", ""));
        _LIST_CN.Add(new LangNode("C78", ""));
        _LIST_CN.Add(new LangNode("C79", ""));
        _LIST_CN.Add(new LangNode("C80", ""));
        _LIST_CN.Add(new LangNode("C81", ""));
        _LIST_CN.Add(new LangNode("C82", ""));

        #endregion
        #region EN
        // Keys are added in an order that differs from the Chinese table at a few points, such as
        // I4 before I2 and I3, and I21 after I23. Code that walks the table by position therefore
        // sees a different sequence than it would in the Chinese table.
        _LIST_EN.Add(new LangNode("I1", ""));
        _LIST_EN.Add(new LangNode("I4", ""));
        _LIST_EN.Add(new LangNode("I2", ""));
        _LIST_EN.Add(new LangNode("I3", ""));
        _LIST_EN.Add(new LangNode("I5", ""));
        // The value here is the key string of another entry, not display text. For comparison, the
        // Chinese table holds the same text under both I6 and I108.
        _LIST_EN.Add(new LangNode("I6", "I108"));
        _LIST_EN.Add(new LangNode("I7", ""));
        _LIST_EN.Add(new LangNode("I8", ""));
        _LIST_EN.Add(new LangNode("I9", ""));
        _LIST_EN.Add(new LangNode("I10", ""));
        _LIST_EN.Add(new LangNode("I11", ""));
        // This value is the same Chinese text that the Chinese table stores under I12, so
        // selecting "EN" still yields that Chinese text for this key.
        _LIST_EN.Add(new LangNode("I12", "默认"));
        _LIST_EN.Add(new LangNode("I13", ""));
        _LIST_EN.Add(new LangNode("I14", ""));
        _LIST_EN.Add(new LangNode("I15", ""));
        _LIST_EN.Add(new LangNode("I16", ""));
        _LIST_EN.Add(new LangNode("I17", ""));
        _LIST_EN.Add(new LangNode("I19", ""));
        _LIST_EN.Add(new LangNode("I20", ""));
        _LIST_EN.Add(new LangNode("I22", ""));
        _LIST_EN.Add(new LangNode("I23", ""));
        _LIST_EN.Add(new LangNode("I21", ""));
        _LIST_EN.Add(new LangNode("", ""));
        _LIST_EN.Add(new LangNode("I24", ""));
        _LIST_EN.Add(new LangNode("I25", ""));
        _LIST_EN.Add(new LangNode("I26", ""));
        _LIST_EN.Add(new LangNode("I27", ""));
        // The value equals the entry's own key. The same pattern repeats for I59, I67 to I72, I77,
        // I78, I86, I92, I107, I108, I111 to I114, I121, and I122.
        _LIST_EN.Add(new LangNode("I28", "I28"));
        _LIST_EN.Add(new LangNode("I29", ""));
        _LIST_EN.Add(new LangNode("I30", ""));
        _LIST_EN.Add(new LangNode("I31", ""));
        _LIST_EN.Add(new LangNode("I32", ""));
        _LIST_EN.Add(new LangNode("I33", ""));
        _LIST_EN.Add(new LangNode("I34", ""));
        _LIST_EN.Add(new LangNode("I35", ""));
        _LIST_EN.Add(new LangNode("I36", ""));
        _LIST_EN.Add(new LangNode("I37", ""));
        _LIST_EN.Add(new LangNode("I38", ""));
        _LIST_EN.Add(new LangNode("I39", ""));
        _LIST_EN.Add(new LangNode("I40", ""));
        _LIST_EN.Add(new LangNode("I41", ""));
        _LIST_EN.Add(new LangNode("I42", ""));
        _LIST_EN.Add(new LangNode("I43", ""));
        _LIST_EN.Add(new LangNode("I44", ""));
        _LIST_EN.Add(new LangNode("I45", ""));
        _LIST_EN.Add(new LangNode("I46", ""));
        _LIST_EN.Add(new LangNode("I47", ""));
        _LIST_EN.Add(new LangNode("I48", ""));
        _LIST_EN.Add(new LangNode("I49", ""));
        _LIST_EN.Add(new LangNode("I50", ""));
        _LIST_EN.Add(new LangNode("I51", ""));
        _LIST_EN.Add(new LangNode("I52", ""));
        _LIST_EN.Add(new LangNode("I53", ""));
        _LIST_EN.Add(new LangNode("I54", ""));
        _LIST_EN.Add(new LangNode("I55", ""));
        _LIST_EN.Add(new LangNode("I56", ""));
        _LIST_EN.Add(new LangNode("I57", ""));
        _LIST_EN.Add(new LangNode("I58", ""));
        _LIST_EN.Add(new LangNode("I59", "I59"));
        _LIST_EN.Add(new LangNode("I60", ""));
        _LIST_EN.Add(new LangNode("I61", ""));
        _LIST_EN.Add(new LangNode("I62", ""));
        _LIST_EN.Add(new LangNode("I63", ""));
        _LIST_EN.Add(new LangNode("I64", ""));
        _LIST_EN.Add(new LangNode("I65", ""));
        _LIST_EN.Add(new LangNode("I66", ""));
        _LIST_EN.Add(new LangNode("I67", "I67"));
        _LIST_EN.Add(new LangNode("I68", "I68"));
        _LIST_EN.Add(new LangNode("I69", "I69"));
        _LIST_EN.Add(new LangNode("I70", "I70"));
        _LIST_EN.Add(new LangNode("I71", "I71"));
        _LIST_EN.Add(new LangNode("I72", "I72"));
        _LIST_EN.Add(new LangNode("I73", ""));
        _LIST_EN.Add(new LangNode("I74", ""));
        _LIST_EN.Add(new LangNode("I75", ""));
        _LIST_EN.Add(new LangNode("I76", ""));
        _LIST_EN.Add(new LangNode("I77", "I77"));
        _LIST_EN.Add(new LangNode("I78", "I78"));
        _LIST_EN.Add(new LangNode("I79", ""));
        _LIST_EN.Add(new LangNode("I80", ""));
        _LIST_EN.Add(new LangNode("I81", ""));
        _LIST_EN.Add(new LangNode("I82", ""));
        _LIST_EN.Add(new LangNode("I83", ""));
        _LIST_EN.Add(new LangNode("I84", ""));
        _LIST_EN.Add(new LangNode("I85", ""));
        _LIST_EN.Add(new LangNode("I86", "I86"));
        _LIST_EN.Add(new LangNode("I87", ""));
        _LIST_EN.Add(new LangNode("I88", ""));
        _LIST_EN.Add(new LangNode("I89", ""));
        _LIST_EN.Add(new LangNode("I90", ""));
        _LIST_EN.Add(new LangNode("I91", ""));
        _LIST_EN.Add(new LangNode("I92", "I92"));
        _LIST_EN.Add(new LangNode("I93", ""));
        _LIST_EN.Add(new LangNode("I94", ""));
        _LIST_EN.Add(new LangNode("I95", ""));
        _LIST_EN.Add(new LangNode("I96", ""));
        _LIST_EN.Add(new LangNode("I97", ""));
        _LIST_EN.Add(new LangNode("I98", ""));
        _LIST_EN.Add(new LangNode("I99", ""));
        _LIST_EN.Add(new LangNode("I100", ""));
        _LIST_EN.Add(new LangNode("I101", ""));
        _LIST_EN.Add(new LangNode("I102", ""));
        _LIST_EN.Add(new LangNode("I103", ""));
        _LIST_EN.Add(new LangNode("I104", ""));
        _LIST_EN.Add(new LangNode("I105", ""));
        _LIST_EN.Add(new LangNode("I106", ""));
        _LIST_EN.Add(new LangNode("I107", "I107"));
        _LIST_EN.Add(new LangNode("I108", "I108"));
        _LIST_EN.Add(new LangNode("I109", ""));
        _LIST_EN.Add(new LangNode("I110", ""));
        _LIST_EN.Add(new LangNode("I111", "I111"));
        _LIST_EN.Add(new LangNode("I112", "I112"));
        _LIST_EN.Add(new LangNode("I113", "I113"));
        _LIST_EN.Add(new LangNode("I114", "I114"));
        _LIST_EN.Add(new LangNode("I115", ""));
        _LIST_EN.Add(new LangNode("I116", ""));
        _LIST_EN.Add(new LangNode("", ""));
        _LIST_EN.Add(new LangNode("I118", ""));
        _LIST_EN.Add(new LangNode("I119", ""));
        _LIST_EN.Add(new LangNode("I120", ""));
        _LIST_EN.Add(new LangNode("I121", "I121"));
        _LIST_EN.Add(new LangNode("I122", "I122"));
        _LIST_EN.Add(new LangNode("I123", ""));
        _LIST_EN.Add(new LangNode("I124", ""));
        _LIST_EN.Add(new LangNode("I125", ""));
        _LIST_EN.Add(new LangNode("I126", ""));
        _LIST_EN.Add(new LangNode("C1", ""));
        _LIST_EN.Add(new LangNode("C2", ""));
        // C3 to C8 each store their own key as the value. This is the same self-key form that
        // appears later for C18, C20 to C23, C30, C36, C37, C53 to C55, C81, and C82.
        _LIST_EN.Add(new LangNode("C3", "C3"));
        _LIST_EN.Add(new LangNode("C4", "C4"));
        _LIST_EN.Add(new LangNode("C5", "C5"));
        _LIST_EN.Add(new LangNode("C6", "C6"));
        _LIST_EN.Add(new LangNode("C7", "C7"));
        _LIST_EN.Add(new LangNode("C8", "C8"));
        _LIST_EN.Add(new LangNode("C9", ""));
        _LIST_EN.Add(new LangNode("C10", ""));
        _LIST_EN.Add(new LangNode("C11", ""));
        _LIST_EN.Add(new LangNode("C12", ""));
        _LIST_EN.Add(new LangNode("C13", ""));
        _LIST_EN.Add(new LangNode("C14", ""));
        _LIST_EN.Add(new LangNode("C15", ""));
        _LIST_EN.Add(new LangNode("C16", ""));
        _LIST_EN.Add(new LangNode("C17", ""));
        _LIST_EN.Add(new LangNode("C18", "C18"));
        _LIST_EN.Add(new LangNode("C19", ""));
        _LIST_EN.Add(new LangNode("C20", "C20"));
        _LIST_EN.Add(new LangNode("C21", "C21"));
        _LIST_EN.Add(new LangNode("C22", "C22"));
        _LIST_EN.Add(new LangNode("C23", "C23"));
        _LIST_EN.Add(new LangNode("C24", ""));
        _LIST_EN.Add(new LangNode("C25", ""));
        _LIST_EN.Add(new LangNode("C26", ""));
        _LIST_EN.Add(new LangNode("C27", ""));
        _LIST_EN.Add(new LangNode("C28", ""));
        _LIST_EN.Add(new LangNode("C29", ""));
        _LIST_EN.Add(new LangNode("C30", "C30"));
        _LIST_EN.Add(new LangNode("C31", ""));
        _LIST_EN.Add(new LangNode("C32", ""));
        _LIST_EN.Add(new LangNode("C33", ""));
        _LIST_EN.Add(new LangNode("C34", ""));
        _LIST_EN.Add(new LangNode("C35", ""));
        _LIST_EN.Add(new LangNode("C36", "C36"));
        _LIST_EN.Add(new LangNode("C37", "C37"));
        _LIST_EN.Add(new LangNode("C38", ""));
        _LIST_EN.Add(new LangNode("C39", ""));
        _LIST_EN.Add(new LangNode("C40", ""));
        _LIST_EN.Add(new LangNode("C41", ""));
        _LIST_EN.Add(new LangNode("C42", ""));
        _LIST_EN.Add(new LangNode("C43", ""));
        _LIST_EN.Add(new LangNode("C44", ""));
        _LIST_EN.Add(new LangNode("C45", ""));
        _LIST_EN.Add(new LangNode("C46", ""));
        _LIST_EN.Add(new LangNode("C47", ""));
        _LIST_EN.Add(new LangNode("C48", ""));
        _LIST_EN.Add(new LangNode("C49", ""));
        _LIST_EN.Add(new LangNode("C50", ""));
        _LIST_EN.Add(new LangNode("C51", ""));
        _LIST_EN.Add(new LangNode("C52", ""));
        _LIST_EN.Add(new LangNode("C53", "C53"));
        _LIST_EN.Add(new LangNode("C54", "C54"));
        _LIST_EN.Add(new LangNode("C55", "C55"));
        // C56 is the one "C" entry whose value names a different key, "C13". Everywhere else in
        // the C range, the value is either empty or the entry's own key.
        _LIST_EN.Add(new LangNode("C56", "C13"));
        _LIST_EN.Add(new LangNode("C57", ""));
        _LIST_EN.Add(new LangNode("C58", ""));
        _LIST_EN.Add(new LangNode("C59", ""));
        _LIST_EN.Add(new LangNode("C60", ""));
        _LIST_EN.Add(new LangNode("C61", ""));
        _LIST_EN.Add(new LangNode("C62", ""));
        _LIST_EN.Add(new LangNode("C63", ""));
        _LIST_EN.Add(new LangNode("C64", ""));
        _LIST_EN.Add(new LangNode("C65", ""));
        _LIST_EN.Add(new LangNode("C66", ""));
        _LIST_EN.Add(new LangNode("C67", ""));
        _LIST_EN.Add(new LangNode("C68", ""));
        _LIST_EN.Add(new LangNode("C69", ""));
        _LIST_EN.Add(new LangNode("C70", ""));
        _LIST_EN.Add(new LangNode("C71", ""));
        _LIST_EN.Add(new LangNode("C72", ""));
        _LIST_EN.Add(new LangNode("C73", ""));
        _LIST_EN.Add(new LangNode("C74", ""));
        _LIST_EN.Add(new LangNode("C75", ""));
        _LIST_EN.Add(new LangNode("C76", ""));
        _LIST_EN.Add(new LangNode("C77", ""));
        _LIST_EN.Add(new LangNode("C78", ""));
        _LIST_EN.Add(new LangNode("C79", ""));
        _LIST_EN.Add(new LangNode("C80", ""));
        _LIST_EN.Add(new LangNode("C81", "C81"));
        _LIST_EN.Add(new LangNode("C82", "C82"));

        #endregion

        // Matching ignores letter case because the code is upper-cased first: "en" or "En" both
        // select the English table, and "cn" selects the Chinese table. Any other string, such as
        // "JP" or an empty string, drops to the default branch.
        switch (ProjectCode.ToUpper())
        {
            case "CN":
                // Points the shared static field at this instance's table. The table therefore
                // stays reachable through _List after the constructing instance itself is gone.
                _List = _LIST_CN;
                break;

            case "EN":
                // Replaces whatever table was active before, including one chosen by an earlier
                // instance. From now on, every GetList call returns this table.
                _List = _LIST_EN;
                break;

            // Does the same as the "CN" case. If the fallback language ever changes, this branch
            // must be edited on its own, because removing or changing the "CN" case would not
            // affect it.
            default:
                _List = _LIST_CN;
                break;
        }
    }

    /// <summary>
    /// The active table (see _List).
    /// </summary>
    public LangList GetList()
    {
        // Reads the static field, not this instance's tables. The result therefore depends on the
        // most recent project-code construction anywhere in the process, not on how this
        // particular instance was built.
        return _List;
    }
}
