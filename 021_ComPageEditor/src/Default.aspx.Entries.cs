using System;

/// <summary>
/// RecordEntry's properties, and the entry read as one step of a layout edit
/// (PageEditorManager.PageAction). A step's five values come in the entry's order: the item that
/// moves (old view id), the kind of step, the item it goes to (new view id), the panel (or a new
/// module's width) and the page (or a new module's height).
/// </summary>
sealed partial class RecordEntry
{
    public String ColumnName
    {
        get { return columnName; }
        set { columnName = value; }
    }

    public String DBType
    {
        get { return dbType; }
        set { dbType = value; }
    }

    public Int32 UdtMaxLength
    {
        get { return udtMaxLength; }
        set { udtMaxLength = value; }
    }

    public String DisplayName
    {
        get { return displayName; }
        set { displayName = value; }
    }

    public String ShowChange
    {
        get { return showChange; }
        set { showChange = value; }
    }

    public String GetOldViewId()
    {
        return DBType;
    }

    public Int32 GetStepKind()
    {
        return UdtMaxLength;
    }

    public String GetNewViewId()
    {
        return ColumnName;
    }

    public void SetNewViewId(String id)
    {
        ColumnName = id;
    }

    public String GetPanelId()
    {
        return DisplayName;
    }

    public String GetPageId()
    {
        return ShowChange;
    }
}

/// <summary>
/// Tag's properties: an option's text, value and group.
/// </summary>
sealed partial class Tag
{
    public String Text
    {
        get { return text; }
        set { text = value; }
    }

    public String Value
    {
        get { return value; }
        set { this.value = value; }
    }

    public String Group
    {
        get { return group; }
        set { group = value; }
    }
}
