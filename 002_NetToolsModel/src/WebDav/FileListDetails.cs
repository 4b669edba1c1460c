/*
 * One entry of a WebDAV directory listing, as built by WebDav.GetDir.
 */
namespace NetTools.Model.WebDav
{
    public class FileListDetails
    {
        public bool IsDirectory { get; set; }

        internal string Dir { get; set; }
        public string Name { get; set; }
        public string FullPath { get; set; }
    }
}
