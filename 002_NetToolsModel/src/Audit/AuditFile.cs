namespace NetTools.Model.Audit
{
    public class AuditFile
    {
        public AuditFile(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Empty until the file is fetched from the pump.
        /// </summary>
        public string Content { get; set; } = "";
    }
}
