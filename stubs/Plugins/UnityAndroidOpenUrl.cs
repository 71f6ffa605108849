// Stand-in for the UnityAndroidOpenUrl plug-in: AndroidOpenUrl.OpenFile, which on a device opens the file with an Android intent; here it reports the request.
using System;

namespace UnityAndroidOpenUrl
{
    public static class AndroidOpenUrl
    {
        public static void OpenFile(string path, string mimeType)
        {
            Console.WriteLine("AndroidOpenUrl.OpenFile: " + path + " (" + mimeType + ")");
        }
    }
}
