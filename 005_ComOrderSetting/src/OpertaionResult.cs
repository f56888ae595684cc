namespace Com_OrderSetting
{
    /// <summary>
    /// The IsSuccess codes of the settings' AjaxResult.
    /// </summary>
    public enum OpertaionResult
    {
        Failed = 0,
        Success = 1,
        NoRight = 2
    }
}
