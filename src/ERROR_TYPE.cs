/*
 * Error kinds whose names are the Language.csv keys for the messages shown.
 */
namespace LauncherBase
{
    public enum ERROR_TYPE
    {
        CORRUPT_LAUNCHER_REG,
        CORRUPT_REG_LOAD,
        NO_CLIENT_FILE,
        UNREAL_NOT_CONFIGURED,
        CLIENT_VER_OLD,
        UPDATE_FILE_CORRUPTED
    }
}
