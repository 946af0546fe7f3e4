// Stand-in for the enums of CalnoRix.Servers (the maker's service control library), written from their callers.
// The values are those of the Windows service control manager.
namespace CalnoRix.Servers
{
    public enum e_ServiceState
    {
        stopped = 1,
        start_pending = 2,
        stop_pending = 3,
        running = 4,
        paused = 7
    }

    public enum e_Service_Type
    {
        win32_own_process = 0x10
    }

    public enum e_Service_Start_Type
    {
        auto = 2,
        disabled = 4
    }
}
