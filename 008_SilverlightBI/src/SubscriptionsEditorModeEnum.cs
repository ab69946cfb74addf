namespace SilverlightBI
{
    /// <summary>
    /// Subscriptions editor mode
    /// </summary>
    public enum SubscriptionsEditorModeEnum
    {
        None,
        Edit,
        Create,
        /// <summary>
        /// Kept apart from Create so data-driven creation can be told from plain creation.
        /// </summary>
        CreateDataDriven
    };
}
