/// <summary>
/// An outer navigation entry set on a page (PageEditorManager.ModifyPage): its name, address and
/// title. A value not given is null.
/// </summary>
internal sealed class PageSummary
{
    private string name;
    private string url;
    private string title;

    public PageSummary(string name, string url, string title)
    {
        this.name = name;
        this.url = url;
        this.title = title;
    }

    public string GetName()
    {
        return name;
    }

    public string GetUrl()
    {
        return url;
    }

    public string GetTitle()
    {
        return title;
    }
}

/// <summary>
/// A page's input field (PageEditorManager.ModifyPage): its text, its CSS class and the three
/// style values of that class. A value not given is null.
/// </summary>
internal sealed class InputField
{
    private string text;
    private string className;
    private string backgroundValue;
    private string secondStyleValue;
    private string thirdStyleValue;

    public InputField(string text, string className, string backgroundValue, string secondStyleValue, string thirdStyleValue)
    {
        this.text = text;
        this.className = className;
        this.backgroundValue = backgroundValue;
        this.secondStyleValue = secondStyleValue;
        this.thirdStyleValue = thirdStyleValue;
    }

    public string GetText()
    {
        return text;
    }

    public string GetClassName()
    {
        return className;
    }

    public void SetClassName(string value)
    {
        className = value;
    }

    public string GetBackgroundValue()
    {
        return backgroundValue;
    }

    public string GetSecondStyleValue()
    {
        return secondStyleValue;
    }

    public string GetThirdStyleValue()
    {
        return thirdStyleValue;
    }
}

/// <summary>
/// A page's input spec (PageEditorManager.ModifyPage), held like InputField: its text, its CSS
/// class and the three style values of that class.
/// </summary>
internal sealed class InputSpec
{
    private string text;
    private string className;
    private string backgroundValue;
    private string secondStyleValue;
    private string thirdStyleValue;

    public InputSpec(string text, string className, string backgroundValue, string secondStyleValue, string thirdStyleValue)
    {
        this.text = text;
        this.className = className;
        this.backgroundValue = backgroundValue;
        this.secondStyleValue = secondStyleValue;
        this.thirdStyleValue = thirdStyleValue;
    }

    public string GetText()
    {
        return text;
    }

    public string GetBackgroundValue()
    {
        return backgroundValue;
    }

    public string GetClassName()
    {
        return className;
    }

    public void SetClassName(string value)
    {
        className = value;
    }

    public string GetSecondStyleValue()
    {
        return secondStyleValue;
    }

    public string GetThirdStyleValue()
    {
        return thirdStyleValue;
    }
}
