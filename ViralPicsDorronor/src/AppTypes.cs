namespace ViralPicsDorronor
{
    /// <summary>
    /// The kinds of account a page posts to. Facebook comes first: the app manager selects the
    /// first name by default.
    /// </summary>
    public enum AppTypes
    {
        Facebook,
        Twitter
    }
}
