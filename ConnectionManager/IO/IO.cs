/*
 * Win32-style flags for file access, creation disposition and sharing. The FileAccess values match
 * the generic read, write, execute and all rights, and FileShare.ReadWrite is Read | Write (1 | 2
 * = 3).
 */
namespace ConnectionManager.IO
{
    public enum FileAccess : uint
    {
        Read = 0x80000000,
        Write = 0x40000000,
        Execute = 0x20000000,
        All = 0x10000000
    }
    public enum FileCreateDisposition
    {
        CreateNew = 1,
        CreateAlways = 2,
        OpenExisting = 3,
        OpenAlways = 4,
        TruncateExisting = 5,
        OpenForLoader = 6
    }
    public enum FileShare
    {
        None = 0x00000000,
        Read = 0x00000001,
        Write = 0x00000002,
        ReadWrite = 0x00000003,
        Delete = 0x00000004
    }
}
