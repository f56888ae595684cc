using System;

namespace Any
{
    /// <summary>
    /// 参数类型
    /// </summary>
    [Serializable]
    public enum ParamsType
    {
        /// <summary>
        /// 提示信息
        /// </summary>
        Info,
        /// <summary>
        /// 长提示信息
        /// </summary>
        InfoFull,
        /// <summary>
        /// 字符串型
        /// </summary>
        String,
        /// <summary>
        /// 字符串型(附加文本框显示问题处理)
        /// </summary>
        Text,
        /// <summary>
        /// 下拉选择
        /// </summary>
        Select,
        /// <summary>
        /// 超链接选择器
        /// </summary>
        HrefSelector,
        /// <summary>
        /// 页面选择器
        /// </summary>
        PageSelector,
        /// <summary>
        /// CSS选择器
        /// </summary>
        CssSelector,
        /// <summary>
        /// CSS皮肤选择器
        /// </summary>
        CssSkinSelector,
        /// <summary>
        /// CSS框架选择器
        /// </summary>
        CssFrameSelector,
        /// <summary>
        /// 文本列表选择器
        /// </summary>
        TextListSelector,
        /// <summary>
        /// 图片列表选择器
        /// </summary>
        ImageListSelector,
        /// <summary>
        /// 图片选择器
        /// </summary>
        ImageSelector,
        /// <summary>
        /// 绝对路径图片选择器
        /// </summary>
        ImageRelSelector,
        /// <summary>
        /// 目录选择器
        /// </summary>
        CatalogSelector,
        /// <summary>
        /// Sql编辑器
        /// </summary>
        SqlFullSelector,
        /// <summary>
        /// Sql工具
        /// </summary>
        SqlSelector,
        /// <summary>
        /// 文章选择器
        /// </summary>
        ArticleSelector,
        /// <summary>
        /// 产品选择器
        /// </summary>
        ProductSelector,

        /// <summary>
        /// CSS
        /// </summary>
        Css,
        /// <summary>
        /// 超链接
        /// </summary>
        Href,
        /// <summary>
        /// 密码
        /// </summary>
        Password,
        /// <summary>
        /// 文本组
        /// </summary>
        TextGroup,
        /// <summary>
        /// 文本大容器
        /// </summary>
        TextMax,
        /// <summary>
        /// 目录绑定
        /// </summary>
        CatalogBind,
        /// <summary>
        /// 目录绑定(无站点)
        /// </summary>
        CatalogBindNoSite,
        /// <summary>
        /// 目录绑定(单选)
        /// </summary>
        CatalogBindOnlyOne,
        /// <summary>
        /// 数值
        /// </summary>
        Int,
        /// <summary>
        /// 数值对(宽高)
        /// </summary>
        Size,
        /// <summary>
        /// 图片选择器
        /// </summary>
        ImageChoose,
        /// <summary>
        /// Member order fixes the numeric values; inserting or reordering members changes any value
        /// stored or sent as a number.
        /// </summary>
        ImageChooseRelative,
        ImageGroup,
        ImagePress,
        /// <summary>
        /// 样式选择器
        /// </summary>
        StyleChoose,
        /// <summary>
        /// 样式选择器(Body下)
        /// </summary>
        StyleBodyChoose,
        /// <summary>
        /// 模块皮肤选择器
        /// </summary>
        StyleSkinChoose,
        /// <summary>
        /// Sql绑定(需配置model_page_pro_sql.xml)
        /// </summary>
        SqlChoose,
        /// <summary>
        /// Single-choice form of SqlChoose.
        /// </summary>
        SqlChooseSingle,
        /// <summary>
        /// 页面选取
        /// </summary>
        PageChoose,
        /// <summary>
        /// 菜单选取
        /// </summary>
        MenuChoose,
        /// <summary>
        /// 滚动速度设置
        /// </summary>
        ScrollSpeedSetting,
        /// <summary>
        /// 滚动设置
        /// </summary>
        ScrollSetting,
        /// <summary>
        /// 日期时间
        /// </summary>
        DateTime,

        /// <summary>
        /// The editor types below were added after DateTime, so the numbers of the ones above stay as
        /// they were. C_S_* are the module-setting editors (string, grid, link, JSON…).
        /// </summary>
        BoolSelect,
        C_S_EncoderURIComponentString,
        C_S_FileGrid,
        C_S_FileString,
        C_S_Format,
        C_S_ImageGrid,
        C_S_ImageString,
        C_S_KeyWordGrid,
        C_S_KeyWordString,
        C_S_LinkGrid,
        C_S_LinkString,
        C_S_NumberLock,
        C_S_NumberRang,
        C_S_StringArea,
        C_S_StringCodeEdit,
        C_S_StringCut,
        C_S_StringCutGrid,
        C_S_StringEncoderURIComponentEdit,
        C_S_StringJson,
        C_S_StringJsonEdit,
        C_S_StringJsonGrid,
        C_S_StringLink,
        C_S_StringLinkGrid,
        C_S_StringRegEx,
        C_S_StringRegExGrid,
        C_S_StringRegReplace,
        C_S_StringRegReplaceGrid,
        C_S_StringRichEdit,
        C_S_StringTextEdit,
        C_S_StringUrlEdit,
        C_S_TextArea,
        C_S_UrlString,
        C_S_VariableGrid,
        C_S_VariableString,
        CheckBox,
        CkEditor,
        CodeBox,
        CodeSetting,
        CodeSettingEx,
        CodeText,
        ComboBox,
        ComboBoxNoNull,
        ComboBoxSelfHold,
        Custom,
        DeleteBtn,
        DropDownList,
        DropList,
        EditWindow,
        File,
        FileBox,
        FormulaSetting,
        FromString,
        Hidden,
        HiddenNum,
        HiddenText,
        Img,
        LABEL_R,
        Label,
        Label_EditBox,
        Link,
        List,
        MultiLineTextInput,
        Normal,
        PASD,
        PasswordBox,
        PopWinBtn,
        RadioBox,
        Range,
        STATE,
        ScriptSetting,
        SingleLineTextInput,
        SingleLineTextInputB,
        SingleLineTextInputNeedCode,
        SpLabel,
        Static,
        TEXTH,
        TextGridView,
        TextareaRows2,
        Title,
        TITLENOTE,
        Txt,
        check,
        clearText,
        ddl,
        html,
        radio,
        textValidate,
        tipsMsg,

        /// <summary>
        /// Other spellings (letter case) of the same editor types.
        /// </summary>
        TEXT = Text,
        text = Text,
        SELECT = Select,
        select = Select,
        password = Password,
        Textarea = TextArea,
        textarea = TextArea,
        checkbox = CheckBox,
        link = Link,
        number = Number,
        TITLE = Title,

        /// <summary>
        /// 019's names for the window editors: a text line, a text area, and a choice among
        /// [value, caption] pairs.
        /// </summary>
        TextString = C_S_StringEdit,
        TextAreaString = C_S_StringTextEdit,
        RadioInt = C_S_StringSelect,

        /// <summary>
        /// The plain form types of the windows are the same editors: a text line (also password,
        /// colour, number), a text area, and a choice; the editors take the first-commit numbers.
        /// </summary>
        C_S_StringEdit = Text,
        C_S_StringSelect = Select,
        TxtSingleN = C_S_StringEdit,
        PwdSingleN = C_S_StringEdit,
        Color = C_S_StringEdit,
        Number = C_S_StringEdit,
        TextBox = C_S_StringEdit,
        TxtLine = C_S_StringEdit,
        TextArea = C_S_StringTextEdit,
        TxtArea = C_S_StringTextEdit,
        LongText = C_S_StringTextEdit,

        /// <summary>
        /// 015's copy window: the style's name and the copy's name, each a text line.
        /// </summary>
        Style = C_S_StringEdit
    }
}
