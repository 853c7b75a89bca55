/*
 * Runs an executable through a wrapped Task object and relays its output and exit to callbacks set
 * by the owner. Start checks that the file exists, creates and starts the Task, and only after a
 * successful start subscribes to its output and exit events. Each output line goes to
 * OnOutputReceived with an error flag. When the process exits, both event subscriptions are
 * removed and OnConnectionStatusChanged is raised. Connected is true only while a Task exists and
 * reports itself running.
 */
namespace Daldevel.RemoteConnections;

internal class ExternalProcess : IDisposable
{

    internal delegate void OutputReceivedCallback(string output, bool isError);
    internal delegate void ConnectionStatusChangeCallback(object sender, EventArgs e);

    /// <summary>
    /// False before Start has been called, since the Task field is still null.
    /// </summary>
    public bool Connected => externalProcess != null && externalProcess.Running;

    public string ExecutablePath { get; private set; }

    public OutputReceivedCallback OnOutputReceived { get; set; }

    public ConnectionStatusChangeCallback OnConnectionStatusChanged { get; set; }

    Task externalProcess;

    public ExternalProcess(string executablePath)
    {
        ExecutablePath = executablePath;
    }

    public void Dispose()
    {
        externalProcess?.Dispose();
    }

    public bool Start(string[] args, out int processID, bool disableLogging)
    {
        if (!File.Exists(ExecutablePath))
        {
            throw new ArgumentException($"External process {ExecutablePath} not found");
        }

        externalProcess = new Task(ExecutablePath, args);

        try
        {
            // Any exception thrown while starting is caught here, so a failed launch is reported
            // as false with processID set to -1 instead of propagating.
            processID = externalProcess.Start(disableLogging);
        }
        catch
        {
            processID = -1;
            return false;
        }

        externalProcess.OutputDataReceived += OnOutputDataReceived;
        externalProcess.Exited += OnExited;

        // Returning Connected rather than true means a process that has already stopped by this
        // point is reported as not started.
        return Connected;
    }

    public void Stop()
    {
        if (Connected)
            externalProcess.Stop();
    }

    void OnExited(object sender)
    {
        // Detaching both handlers on exit means no further output reaches OnOutputReceived from
        // this Task.
        externalProcess.OutputDataReceived -= OnOutputDataReceived;
        externalProcess.Exited -= OnExited;

        if (OnConnectionStatusChanged != null)
            OnConnectionStatusChanged(this, EventArgs.Empty);
    }

    void OnOutputDataReceived(object sender, string data, bool isError)
    {
        OnOutputReceived?.Invoke(data, isError);
    }
}
