/*
 * Runs an external program through NSTask with its standard output and error piped back, turning
 * each chunk of text into an OutputDataReceived event and the process's end into Exited. Start
 * registers observers for read-completion and termination notifications from the whole process, so
 * the handlers filter by file handle and process id. Reads are started and the program launched on
 * the main thread, where the events then arrive. DidExit drains what is left in the pipes before
 * unregistering.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Foundation;

namespace Daldevel.RemoteConnections {
    public class Task : NSObject {
        public delegate void ExitedEventHandler(object sender);

        public delegate void OutputDataReceivedEventHandler(object sender, string data, bool isError);

        private readonly string[] arguments;
        private readonly string filename;
        private readonly List<NSObject> observers = [];
        private NSFileHandle errorFile;

        private NSFileHandle outFile;
        private int procId;

        private NSTask task;

        public Task(string filename, string[] arguments = null) {
            this.filename = filename;
            this.arguments = arguments ?? Array.Empty<string>();
        }

        public bool Running => task != null && task.IsRunning;

        public event ExitedEventHandler Exited;
        public event OutputDataReceivedEventHandler OutputDataReceived;

        public int Start(bool disableLogging) {
            var environment = NSMutableDictionary.FromDictionary(NSProcessInfo.ProcessInfo.Environment);
            // Copies the current environment and adds NSUnbufferedIO so the child's Foundation
            // output reaches the pipes without buffering.
            environment.SetValueForKey(new NSString("YES"), new NSString("NSUnbufferedIO"));

            if (disableLogging) {
                environment.SetValueForKey(new NSString("OFF"), new NSString("WLOG_LEVEL"));
            }

            // Create and configure the NSTask
            task = new NSTask {
                LaunchPath = filename,
                Arguments = arguments,
                StandardOutput = NSPipe.Create(),
                StandardError = NSPipe.Create()
            };
            task.Environment = environment;

            outFile = ((NSPipe) task.StandardOutput).ReadHandle;
            errorFile = ((NSPipe) task.StandardError).ReadHandle;

            // Calling OutputDataReceived and Exited on UI thread so that UI can be updated
            var observer = NSNotificationCenter.DefaultCenter.AddObserver(NSFileHandle.ReadCompletionNotification, DidReadFileHandle);

            if (observer is not null) {
                observers.Add(observer);
            }

            observer = NSNotificationCenter.DefaultCenter.AddObserver(NSTask.DidTerminateNotification, DidExit);

            if (observer is not null) {
                observers.Add(observer);
            }

            // InvokeOnMainThread waits for the block to finish, so the process has been launched
            // and its ProcessIdentifier is valid when read afterwards.
            InvokeOnMainThread(() => {
                outFile.ReadInBackground();
                errorFile.ReadInBackground();
                task.Launch();
            });

            procId = task.ProcessIdentifier;
            return procId;
        }

        public void Stop() {
            if (Running) {
                task.Terminate();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                Stop();
                RemoveObservers();

                if (task is not null) {
                    task.Dispose();
                    task = null;
                }
            }

            base.Dispose(disposing);
        }

        private void DidExit(NSNotification notification) {
            var notificationTask = (NSTask) notification.Object;

            // Termination notifications from other NSTask instances arrive here too; only the one
            // matching the saved process id is handled.
            if (notificationTask is null || notificationTask.ProcessIdentifier != procId) {
                return;
            }

            // Read any remaining data before this object is released (thus closing the file handles)
            NSData data;

            // AvailableData blocks until data or end of file and returns empty data at the end, so
            // each loop reads until its pipe is fully drained.
            while ((data = outFile.AvailableData()) is not null && data.Length > 0) {
                ProcessReceivedData(data, false);
            }

            while ((data = errorFile.AvailableData()) is not null && data.Length > 0) {
                ProcessReceivedData(data, true);
            }

            RemoveObservers();
            Exited?.Invoke(this);
        }

        private void DidReadFileHandle(NSNotification notification) {
            var notificationFileHandle = (NSFileHandle) notification.Object;
            var isError = notificationFileHandle == errorFile;

            // Ignores read completions from handles that are neither of this task's pipes.
            if (notificationFileHandle != outFile && !isError) {
                return;
            }

            var data = notification.UserInfo?.ObjectForKey(FoundationConstants.NSFileHandleNotificationDataItem) as NSData;

            if (data is null) {
                return;
            }

            ProcessReceivedData(data, isError);

            // Each ReadInBackground yields a single notification, so reading must be started again
            // to receive the next chunk.
            notificationFileHandle?.ReadInBackground();
        }

        private void ProcessReceivedData(NSData data, bool isError) {
            // Reading the event into a local keeps the null check and the call on the same
            // delegate even if a handler is removed in between.
            var dataReceivedEventHandler = OutputDataReceived;

            if (data.Length <= 0 || dataReceivedEventHandler is null) {
                return;
            }

            var bytes = new byte[data.Length];
            System.Runtime.InteropServices.Marshal.Copy(data.Bytes, bytes, 0, bytes.Length);
            // Each chunk is decoded as UTF-8 and stripped of trailing newlines, so a chunk
            // "done\n\n" is reported as "done".
            var stringData = Encoding.UTF8.GetString(bytes).TrimEnd('\n');

            dataReceivedEventHandler(this, stringData, isError);
        }

        private void RemoveObservers() {
            if (observers.Count > 0) {
                NSNotificationCenter.DefaultCenter.RemoveObservers(observers);
                observers.Clear();
            }
        }
    }
}
