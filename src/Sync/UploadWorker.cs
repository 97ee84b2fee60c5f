/*
 * Runs a background loop that takes record file paths from a queue shared with other code, reads
 * each file, hands its bytes to Synchronizer.SyncUp_Upload for the URL given at construction, and
 * deletes the file only when that call reports it may. A failed record goes back to the tail of
 * the queue, so other paths are tried first. The loop waits in 100 ms ticks, counted by timeout,
 * while offline, idle or after a failure, and ends once Dispose has asked for cancellation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace Acolhe_bioregistration.Sync
{
    /// <summary>
    /// Uploads the records of one queue (Synchronizer.UploadQueueAcolhidos or
    /// UploadQueueTecnicos) to one URL in the background, while NetMonitor says online.
    /// </summary>
    public class UploadWorker : IDisposable
    {
        private readonly string _url;
        private readonly BackgroundWorker _bw;

        public UploadWorker(string url, Queue queue)
        {
            _url = url;
            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = false;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            // The worker starts right away.
            bw.RunWorkerAsync(queue);
            _bw = bw;
        }

        public void Dispose()
        {
            // This only sets CancellationPending; the loop sees it on its next pass, within about
            // 100 ms even while it waits.
            _bw.CancelAsync();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            Queue queue = e.Argument as Queue;
            string error;

            // timeout counts 100 ms ticks still to wait. While it is above zero each pass only
            // sleeps and counts down, and the cancellation check still runs on every tick.
            int timeout = 0;
            while (!bw.CancellationPending)
            {
                if (timeout > 0) {
                    Thread.Sleep(100);
                    timeout--;
                    continue;
                } else if (!NetMonitor.IsOnline) {
                    // Avoid spinning
                    timeout += 10;
                    continue;
                }
                if(queue.Count > 0) {
                    string path = queue.Dequeue() as string;
                    // SyncUp may have sent and deleted the file meanwhile.
                    if (!File.Exists(path))
                        continue;
                    byte[] minutea = File.ReadAllBytes(path);

                    bool canDelete,needlogin;
                    Synchronizer.SyncUp_Upload(_url, minutea, out error, out canDelete, out needlogin,true);
                    // The login is redone with the stored code and password. Whether the file is
                    // kept still depends on canDelete below.
                    if (needlogin) {
                        Login.VerifyLogin(SettingsReader.Username, SettingsReader.Password);
                    }

                    if (canDelete) {
                        Logger.log("bwDowork","Apagando minutea \"" + path + "\"");
                        File.Delete(path);
                    } else {
                        Logger.log("bwDowork", "Colocando/Retornando minutea \"" + path + "\" para a fila");
                        // The record goes to the tail, so one that keeps failing doesn't hold back
                        // the others. The 150 ticks then pause the worker for about 15 seconds
                        // before it tries again.
                        queue.Enqueue(path); 
                        timeout += 150;
                    }

                } else {
                    // With an empty queue the worker looks again after about 1.5 s: 15 ticks plus
                    // the 50 ms below.
                    timeout += 15;
                }
                
                Thread.Sleep(50);
            }
        }
    }
}
