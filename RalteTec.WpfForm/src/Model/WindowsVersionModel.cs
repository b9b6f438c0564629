/*
 * Describes a release with its title, download URL, version code and type, introduction and file
 * MD5; [Serializable] lets runtime serializers accept it.
 */
using System;

namespace RalteTec.WpfForm.Model
{
    [Serializable]
    public class WindowsVersionModel
    {
        public string title { get; set; }
        public string fileUrl { get; set; }
        public string versionCode { get; set; }
        public string versionType { get; set; }
        public string introduction { get; set; }
        public string FileMD5 { get; set; }
    }
}
