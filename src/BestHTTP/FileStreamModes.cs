using System.IO;

#if !NETFX_CORE
using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;
using FileMode = System.IO.FileMode;
using FileAccess = System.IO.FileAccess;
using SeekOrigin = System.IO.SeekOrigin;
#if !UNITY_WEBGL
using FileShare = System.IO.FileShare;
#endif
#else
using BinaryReader = BestHTTP.PlatformSupport.FileSystem.BinaryReader;
using BinaryWriter = BestHTTP.PlatformSupport.FileSystem.BinaryWriter;
#endif

namespace BestHTTP
{
    namespace PlatformSupport
    {
        namespace FileSystem
        {
            public enum FileStreamModes
            {
                /// <summary>
                /// Specifies that the operating system should create a new file.
                /// </summary>
                Create,

                /// <summary>
                /// Specifies that the operating system should open an existing file.
                /// </summary>
                Open,

                /// <summary>
                /// Opens the file if it exists and seeks to the end of the file,
                /// or creates a new file.
                /// </summary>
                Append
            }
        }
    }
}
