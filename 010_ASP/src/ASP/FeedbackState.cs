namespace ASP
{
    /// <summary>
    /// States of a visitor's feedback row that the notifier reads.
    /// </summary>
    public enum FeedbackState
    {
        /// <summary>New and not yet notified: the state a feedback row starts in.</summary>
        Publish = 0
    }
}
