namespace NetTools.Render.Data.Audit
{
    internal static class Format
    {
        public const string DateTimeFormatRegEx = @"\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}";
        public const string DateTimeFormat = @"yyyy-MM-dd\THH:mm:ss";
    }
}
