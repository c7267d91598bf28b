/*
 * Lists the stage codes of a driver install run (0 to 19) and the operation kinds (0 to 4).
 * Outcomes such as success and failure are separate members rather than flags, so a stage value
 * holds exactly one outcome.
 */
namespace BelbeRio.DriverLib
{
    public enum INSTALL_STAGES
    {
        CONNECT_TO_SERVER,
        DOWNLOADING,
        DOWNLOAD_SUCCESS,
        DOWNLOAD_FAILURE,
        ALREADY_DOWNLOADED,
        BACKUP_STARTED,
        BACKUP_PROGRESS,
        BACKUP_SUCCESS,
        BACKUP_FAILURE,
        BACKUP_FINISHED,
        CREATING_SYSTEM_RESTORE_POINT,
        FAILED_SYSTEM_RESTORE_POINT,
        CREATED_SYSTEM_RESTORE_POINT,
        INTEGRITY_CHECK_STARTED,
        INTEGRITY_CHECK_FINISHED,
        INSTALLING,
        INSTALL_SUCCESS,
        INSTALL_FAILURE,
        CLEANING,
        FINISHED
    }

    public enum OPERATION_TYPE
    {
        BACKUP,
        RESTORE,
        INSTALL,
        ROLLBACK,
        UNINSTALL
    }
}
