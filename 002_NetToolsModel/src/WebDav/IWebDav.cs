/*
 * Declares WebDAV access for reading remote files and directory listings and for sending requests,
 * with results returned as strings or lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using NetTools.Common;
using WebDav;

namespace NetTools.Model.WebDav
{
    public interface IWebDav
    {
        bool GetUserRole();

        List<string> ReadFileAsList(string filename);

        /// <summary>
        /// Callers that omit the flag read the file as not encrypted.
        /// </summary>
        string ReadFileAsString(string filename, bool encrypted = false);

        List<FileListDetails> Directory(string path);

        /// <summary>
        /// Values default to null, so a request can be sent with no form values.
        /// </summary>
        string SendRequest(string path, NameValueCollection values = null);

        void Stop();
    }
}
